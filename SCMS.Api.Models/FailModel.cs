/*
 * Builds a failure result with a new Guid, Success set to false and a message list; the generic
 * subclass adds a Data payload.
 */
using System;
using System.Collections.Generic;

namespace SCMS.Api.Models
{
    public class FailModel
    {
        public bool Success { get; set; }

        public List<string> Messages { get; set; }

        public Guid Id { get; set; }

        /// <summary>
        /// Sets nothing, so Id is not generated and Messages stays null.
        /// </summary>
        public FailModel()
        {
        }

        public FailModel(List<string> messages)
        {
            Id = Guid.NewGuid();
            Success = false;
            // A null list becomes an empty one, so Messages is never null after this constructor;
            // a list that is passed in is kept by reference, not copied.
            Messages = messages == null ? new List<string>() : messages;
        }

        public FailModel(string message)
        {
            Id = Guid.NewGuid();
            Success = false;
            Messages = new List<string>();
            if (!string.IsNullOrWhiteSpace(message))
            {
                Messages.Add(message);
            }
        }
    }

    public class FailModel<T> : FailModel
    {
        public FailModel()
        {
        }

        /// <summary>
        /// Calls the parameterless base constructor, so Id is not generated and Messages stays
        /// null; the message overloads set both.
        /// </summary>
        public FailModel(T data)
        {
            Data = data;
        }

        public FailModel(List<string> messages, T data)
            : base(messages)
        {
            Data = data;
        }

        public FailModel(string message, T data)
            : base(message)
        {
            Data = data;
        }

        public T Data { get; set; }
    }
}
