// Stand-in for the phone that hosts the app (Xamarin.Forms' Android or iOS platform): it starts
// RenneDex.App on its UI thread, sends Appearing and Disappearing as a phone does, shows the screen as
// text and carries out typed commands on it.
using System.Diagnostics;
using System.Text;
using Switch = Xamarin.Forms.Switch;
using RenneDex;
using RenneDex.Behaviors;
using RenneDex.Effects;
using Xamarin.Forms;
using Xamarin.Forms.DataGrid;
using Xamarin.Forms.Internals;
using ZXing.Net.Mobile.Forms;

namespace Phone
{
    public class Phone : IDisposable
    {
        public const string Help = "commands: type <entry> <text> | tap <name> | toggle <switch> | pick <picker> <item> | tab <title> | scan <text> | wait <seconds> | quit";

        private readonly List<(Element Element, string Name)> _inputs = new List<(Element, string)>();

        private Phone(UiThread ui)
        {
            Ui = ui;
        }

        public UiThread Ui { get; }

        public App App { get; private set; }

        /// <summary>Starts the app as the phone does, and waits until its first work has settled.</summary>
        public static Phone Start()
        {
            HttpWatch.Start();
            var phone = new Phone(new UiThread());
            phone.Ui.Invoke(() =>
            {
                var platform = new PhonePlatform(phone.Ui);
                Device.PlatformServices = platform;
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.RegisterSingleton<ISystemResourcesProvider>(platform);
                phone.App = new App();
                phone.App.PropertyChanging += (sender, e) =>
                {
                    if (e.PropertyName == nameof(Application.MainPage))
                        phone.App.MainPage?.SendDisappearing();
                };
                phone.App.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(Application.MainPage))
                        phone.Show(phone.App.MainPage);
                };
                phone.App.SendStart();
                phone.Show(phone.App.MainPage);
            });
            phone.Settle();
            return phone;
        }

        /// <summary>Shows a root page; a tab page also tells its tabs when one becomes current.</summary>
        private void Show(Page page)
        {
            if (page is TabbedPage tabs)
            {
                tabs.PropertyChanging += (sender, e) =>
                {
                    if (e.PropertyName == nameof(TabbedPage.CurrentPage) && App.MainPage == tabs)
                        tabs.CurrentPage?.SendDisappearing();
                };
                tabs.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(TabbedPage.CurrentPage) && App.MainPage == tabs)
                        tabs.CurrentPage?.SendAppearing();
                };
            }

            page?.SendAppearing();
        }

        /// <summary>Waits until no work is queued, no request is in flight, and both have been quiet a while.</summary>
        public void Settle()
        {
            // Unlike a phone, which never waits for the app, this blocks until the UI queue is
            // idle, no request is in flight, and neither has changed for Frequency/5 ticks, a
            // fifth of a second; after 30 seconds it returns anyway, with no error.
            var quiet = Stopwatch.Frequency / 5;
            var watch = Stopwatch.StartNew();
            while (watch.Elapsed < TimeSpan.FromSeconds(30))
            {
                Thread.Sleep(20);
                var last = Math.Max(Ui.LastWork, HttpWatch.LastChange);
                if (Ui.Idle && HttpWatch.InFlight == 0 && Stopwatch.GetTimestamp() - last > quiet)
                    return;
            }
        }

        /// <summary>Carries out one command and waits for the app to settle; returns what went wrong, if anything.</summary>
        public string Do(string command)
        {
            var words = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return null;
            var rest = words.Skip(1).ToArray();
            string error;
            if (words[0] == "wait" && rest.Length == 1 && double.TryParse(rest[0], System.Globalization.CultureInfo.InvariantCulture, out var seconds))
            {
                Thread.Sleep(TimeSpan.FromSeconds(seconds));
                error = null;
            }
            else
            {
                error = Ui.Invoke(() =>
                {
                    Screen();
                    return Execute(words[0], rest);
                });
            }

            Settle();
            return error;
        }

        private string Execute(string verb, string[] args)
        {
            var all = string.Join(" ", args);
            switch (verb)
            {
                case "type":
                    return WithTarget<Entry>(args, (entry, text) => entry.Text = text);
                case "tap":
                    return Tap(Find(all));
                case "toggle":
                    return Find(all) is Switch toggle ? Done(() => toggle.IsToggled = !toggle.IsToggled) : $"no switch '{all}'";
                case "pick":
                    return WithTarget<Picker>(args, (picker, item) =>
                    {
                        var index = picker.Items.IndexOf(picker.Items.FirstOrDefault(x => Same(x, item)));
                        if (index < 0)
                            throw new ArgumentException($"no item '{item}'; items: {string.Join(", ", picker.Items)}");
                        picker.SelectedIndex = index;
                    });
                case "tab":
                    var tabs = App.MainPage as TabbedPage;
                    var tab = tabs?.Children.FirstOrDefault(x => Same(x.Title, all));
                    return tab == null ? $"no tab '{all}'" : Done(() => tabs.CurrentPage = tab);
                case "scan":
                    var camera = _inputs.Select(x => x.Element).OfType<ZXingScannerView>().FirstOrDefault();
                    if (camera == null)
                        return "no camera on this screen";
                    return camera.PresentCode(all) ? null : "the camera is not scanning";
                default:
                    return Help;
            }
        }

        private static string Done(Action action)
        {
            action();
            return null;
        }

        /// <summary>The longest leading words that name an element of type T name the target; the rest is the value.</summary>
        private string WithTarget<T>(string[] args, Action<T, string> act) where T : Element
        {
            for (var count = args.Length; count > 0; count--)
            {
                if (Find(string.Join(" ", args.Take(count))) is T target)
                {
                    try { act(target, string.Join(" ", args.Skip(count))); }
                    catch (ArgumentException e) { return e.Message; }
                    return null;
                }
            }

            return $"no {typeof(T).Name.ToLowerInvariant()} named in '{string.Join(" ", args)}'";
        }

        private string Tap(Element element)
        {
            switch (element)
            {
                case null:
                    return "nothing to tap by that name";
                case Button button:
                    // A phone silently drops a tap on a disabled button; here the tap is refused
                    // with a message that Do returns to the caller.
                    return button.IsEnabled ? Done(button.SendClicked) : "the button is disabled";
                case Cell cell:
                    var list = (ListView)cell.Parent;
                    return Done(() => list.NotifyRowTapped(((ITemplatedItemsView<Cell>)list).TemplatedItems.IndexOf(cell), cell));
                case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    return Done(() => view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view));
                default:
                    return "that can't be tapped";
            }
        }

        /// <summary>
        /// An element by its number on the last screen, or by its visible text or placeholder (or the
        /// start or a part of it).
        /// </summary>
        private Element Find(string name)
        {
            // Where a phone is touched by position, elements are picked by the number the last
            // Screen call gave them, and Do renders the screen just before each command, so a
            // number matches the screen as it is then; otherwise the match is by exact name, then
            // a name starting with it, then one containing it, ignoring case and surrounding
            // spaces.
            if (int.TryParse(name, out var number))
                return number > 0 && number <= _inputs.Count ? _inputs[number - 1].Element : null;
            return _inputs.FirstOrDefault(x => Same(x.Name, name)).Element
                ?? _inputs.FirstOrDefault(x => x.Name?.Trim().StartsWith(name.Trim(), StringComparison.OrdinalIgnoreCase) == true).Element
                ?? _inputs.FirstOrDefault(x => x.Name?.Contains(name.Trim(), StringComparison.OrdinalIgnoreCase) == true).Element;
        }

        private static bool Same(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);

        /// <summary>The current screen as text; each element that takes input is numbered.</summary>
        public string Screen() => Ui.Invoke(() =>
        {
            // Unlike a drawn screen, this lists elements in logical-tree order and skips invisible
            // subtrees; the numbering restarts on every call, and of a tab page only the current
            // tab is rendered.
            _inputs.Clear();
            var text = new StringBuilder();
            var page = App.MainPage;
            if (page is TabbedPage tabs)
            {
                text.AppendLine("== tabs: " + string.Join(" ", tabs.Children.Select(x => x == tabs.CurrentPage ? $"[{x.Title}]" : x.Title)) + " ==");
                page = tabs.CurrentPage;
            }
            else
            {
                text.AppendLine($"== {page?.Title ?? page?.GetType().Name} ==");
            }

            if (page != null)
                Render(page, text);
            return text.ToString();
        });

        private void Render(Element element, StringBuilder text)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            switch (element)
            {
                case Label label when !string.IsNullOrWhiteSpace(label.Text ?? label.FormattedText?.ToString()):
                    var labelText = (label.Text ?? label.FormattedText.ToString()).Trim();
                    text.AppendLine(label.GestureRecognizers.Any() ? Input(label, labelText, "label: " + labelText) : "label: " + labelText);
                    return;
                case Entry entry:
                    var shown = entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text;
                    var line = entry.Effects.OfType<EntryLineColorEffect>().Any() ? $" (line {LineColorBehavior.GetLineColor(entry).ToHex()})" : "";
                    text.AppendLine(Input(entry, entry.Placeholder, $"entry \"{entry.Placeholder}\": {shown}{line}"));
                    return;
                case Button button:
                    text.AppendLine(Input(button, button.Text, $"button: {button.Text}{(button.IsEnabled ? "" : " (disabled)")}"));
                    return;
                case Switch toggle:
                    var caption = SwitchCaption(toggle);
                    text.AppendLine(Input(toggle, caption, $"switch {caption}: {(toggle.IsToggled ? "on" : "off")}"));
                    return;
                case Picker picker:
                    var selected = picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : "";
                    text.AppendLine(Input(picker, selected, $"picker: {selected}"));
                    return;
                case ListView list:
                    foreach (var cell in ((ITemplatedItemsView<Cell>)list).TemplatedItems.OfType<TextCell>())
                        text.AppendLine(Input(cell, cell.Text, $"item: {cell.Text}"));
                    return;
                case DataGrid grid:
                    foreach (var row in grid.Rows)
                        text.AppendLine("row: " + string.Join(" | ", row.Children.Select(cell => string.Join(" ", Labels(cell)))));
                    return;
                case ZXingScannerView camera:
                    text.AppendLine(Input(camera, "camera", $"camera: {(camera.IsScanning ? "scanning" : "paused")}"));
                    return;
                case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    text.AppendLine(Input(view, string.Join(" ", Labels(view)), "tap area:"));
                    // A tap area is listed and its children are then rendered too, so their text
                    // appears both in its name and on their own lines.
                    break;
            }

            foreach (var child in element.LogicalChildren)
                Render(child, text);
        }

        private string Input(Element element, string name, string line)
        {
            _inputs.Add((element, name));
            return $"({_inputs.Count}) {line}";
        }

        private static IEnumerable<string> Labels(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return Enumerable.Empty<string>();
            if (element is Label label)
                return new[] { label.Text?.Replace("\r\n", " ").Replace('\n', ' ') };
            return element.LogicalChildren.SelectMany(Labels);
        }

        /// <summary>A switch is named by the first label in its grid row.</summary>
        private static string SwitchCaption(Switch toggle)
        {
            return toggle.Parent is Grid grid
                ? grid.Children.Where(x => x != toggle && Grid.GetRow(x) == Grid.GetRow(toggle)).SelectMany(Labels).FirstOrDefault()
                : null;
        }

        public void Dispose()
        {
            Ui.Stop();
        }
    }
}
