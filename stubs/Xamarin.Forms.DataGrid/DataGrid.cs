// Stand-in for the Xamarin.Forms.DataGrid package, which NuGet does not serve here: a header row of
// column titles and one row per item of ItemsSource, rebuilt when ItemsSource or Columns change.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Xamarin.Forms.DataGrid
{
    public static class DataGridComponent
    {
        public static void Init()
        {
        }
    }

    public class PaletteCollection : List<Color>
    {
    }

    public class DataGridColumn : BindableObject
    {
        public string Title { get; set; }

        public string PropertyName { get; set; }

        public DataTemplate CellTemplate { get; set; }
    }

    public class DataGrid : StackLayout
    {
        /// <summary>
        /// Only a new ItemsSource rebuilds the rows here, so items added to or removed from the
        /// same collection never show, unlike the package, whose list follows the collection's
        /// change notifications.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(DataGrid), null,
            propertyChanged: (bindable, oldValue, newValue) => ((DataGrid)bindable).Rebuild());

        public DataGrid()
        {
            Spacing = 0;
            Columns.CollectionChanged += (sender, e) => Rebuild();
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public ObservableCollection<DataGridColumn> Columns { get; } = new ObservableCollection<DataGridColumn>();

        public int RowHeight { get; set; } = 40;

        public int HeaderHeight { get; set; } = 40;

        public Color BorderColor { get; set; }

        public Color HeaderBackground { get; set; }

        public Color HeaderTextColor { get; set; }

        public double HeaderFontSize { get; set; } = 14;

        public PaletteCollection RowsBackgroundColorPalette { get; set; } = new PaletteCollection();

        /// <summary>The header row comes first, then the rows of the items in order.</summary>
        public IEnumerable<Grid> Rows => Children.OfType<Grid>();

        private void Rebuild()
        {
            Children.Clear();
            var header = NewRow(HeaderHeight, HeaderBackground);
            foreach (var column in Columns)
            {
                AddCell(header, new Label { Text = column.Title, TextColor = HeaderTextColor, FontSize = HeaderFontSize });
            }

            Children.Add(header);
            var index = 0;
            foreach (var item in ItemsSource ?? new object[0])
            {
                var palette = RowsBackgroundColorPalette;
                var row = NewRow(RowHeight, palette.Count > 0 ? palette[index++ % palette.Count] : Color.Default);
                row.BindingContext = item;
                foreach (var column in Columns)
                {
                    if (column.CellTemplate != null)
                    {
                        AddCell(row, (View)column.CellTemplate.CreateContent());
                    }
                    else
                    {
                        var label = new Label();
                        label.SetBinding(Label.TextProperty, column.PropertyName);
                        AddCell(row, label);
                    }
                }

                Children.Add(row);
            }
        }

        private Grid NewRow(int height, Color background)
        {
            var row = new Grid { HeightRequest = height, BackgroundColor = background, ColumnSpacing = 1 };
            foreach (var column in Columns)
            {
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            return row;
        }

        private static void AddCell(Grid row, View cell)
        {
            row.Children.Add(cell, row.Children.Count, 0);
        }
    }
}
