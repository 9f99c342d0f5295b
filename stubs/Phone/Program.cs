// Stand-in for the phone: starts the app, prints the screen, and reads one command a line from
// standard input until "quit" or the end of input (see Phone.Help).
var phone = Phone.Phone.Start();
Console.WriteLine(phone.Screen());
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    if (line.Trim().Length == 0)
        continue;
    if (Console.IsInputRedirected)
        Console.WriteLine("> " + line.Trim());
    var error = phone.Do(line);
    if (error != null)
        Console.WriteLine(error);
    Console.WriteLine(phone.Screen());
}

phone.Dispose();
