// Stands in for the device's touch screen (Android's window, its dialogs and its back button): prints the page the
// user sees and carries out the touches, typing, picks and back presses given as commands.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Prism;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Switch = Xamarin.Forms.Switch;

namespace AppHost
{
    /// <summary>
    /// The screen of one application. <see cref="Do"/> runs a command (tap ID [N], type ID TEXT, pick ID N, pull ID,
    /// back, show), waits until the work it started has settled and returns the screen as text: the current page's
    /// title, its toolbar items, the side menu when it is open, then each visible element with its AutomationId and
    /// text or value (list rows and picker options numbered from 1), then any open alert. An ID is an AutomationId,
    /// or else an element's text; N picks among several matches. While an alert is open, the next command answers it.
    /// </summary>
    public class Screen : IDisposable
    {
        private readonly TrackingContext _context = new TrackingContext();
        private readonly List<object> _dialogs = new List<object>();
        private readonly ConcurrentQueue<string> _notes = new ConcurrentQueue<string>();
        private readonly List<Target> _targets = new List<Target>();

        public Screen()
        {
            // Alerts and action sheets only join this list, to be printed and later answered by a
            // command. Xamarin.Forms on Android instead shows each one as a native dialog for the
            // user to answer.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => { lock (_dialogs) _dialogs.Add(alert); });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, sheet) => { lock (_dialogs) _dialogs.Add(sheet); });
            HardwareBack = CloseMenu;
        }

        public Application App { get; private set; }

        /// <summary>The platform's own handling of the back button; true when it used the press.</summary>
        public Func<bool> HardwareBack { get; set; }

        /// <summary>Touches of controls whose platform renderer acts on a touch: what a tap does, or null.</summary>
        public List<Func<Element, Action>> Touches { get; } = new List<Func<Element, Action>>();

        /// <summary>Raised for each page as it is shown, as a page renderer is created.</summary>
        public event Action<Page> PageShown;

        /// <summary>How long nothing must run before the screen counts as settled (longer while an async command runs).</summary>
        public TimeSpan Quiet { get; set; } = TimeSpan.FromMilliseconds(100);
        public TimeSpan QuietWhileRunning { get; set; } = TimeSpan.FromSeconds(2);
        public TimeSpan MaxWait { get; set; } = TimeSpan.FromSeconds(60);

        /// <summary>Creates the application on this screen (as LoadApplication does) and waits until it settles.</summary>
        public void Load(Func<Application> create) => Invoke(() => Attach(create()));

        /// <summary>Runs an action as the main thread would and waits until the work it started settles.</summary>
        public void Invoke(Action action)
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(_context);
            try
            {
                action();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
                Settle();
            }
        }

        /// <summary>Runs one command and returns the screen after it (preceded by the command's error, if any).</summary>
        public string Do(string command)
        {
            var error = "";
            try
            {
                Invoke(() => Execute(command.Trim()));
            }
            catch (Exception ex)
            {
                error = $"error: {(ex is ScreenException ? "" : ex.GetType().Name + ": ")}{ex.Message}{Environment.NewLine}";
                if (!(ex is ScreenException))
                    Console.Error.WriteLine(ex);
            }
            return error + Show();
        }

        /// <summary>Prints the screen, then runs each command read until "quit" or the end of the input.</summary>
        public void Run(TextReader input, TextWriter output, bool echo = false)
        {
            output.Write(Show());
            while (true)
            {
                if (!echo)
                    output.Write("> ");
                output.Flush();
                var line = input.ReadLine()?.Trim();
                if (line == null || line == "quit")
                    break;
                if (echo)
                    output.WriteLine("> " + line);
                if (line.Length > 0)
                    output.Write(Do(line));
            }
            output.Flush();
        }

        /// <summary>The screen as text, after what happened since it was last shown (opened URIs, errors).</summary>
        public string Show()
        {
            var text = new StringBuilder();
            while (FormsPlatform.Services.Opened.TryDequeue(out var uri))
                text.AppendLine($"(opened {uri})");
            while (_notes.TryDequeue(out var note))
                text.AppendLine(note);
            while (_context.Errors.TryDequeue(out var exception))
            {
                text.AppendLine($"error: {exception.GetType().Name}: {exception.Message}");
                Console.Error.WriteLine(exception);
            }
            return text.Append(Render()).ToString();
        }

        private string Render()
        {
            var text = new StringBuilder();
            _targets.Clear();
            var page = PageNavigationService.GetCurrentPage();
            text.AppendLine(page == null ? "== (no page) ==" : $"== {page.Title} == ({page.GetType().Name})");
            if (page != null)
            {
                for (Element element = page; element != null; element = element.Parent)
                    if (element is Page owner)
                        foreach (var item in owner.ToolbarItems)
                            Add(text, "", item, "Toolbar", Quote(item.Text), item.IsEnabled, tap: () => ((IMenuItemController)item).Activate());
                if (DrawerToggle(page) is MasterDetailPage drawer)
                    Add(text, "", drawer, "Toolbar", Quote("menu"), true, tap: () => drawer.IsPresented = true);
                if (Menu(page) is MasterDetailPage menu && menu.Master != null)
                {
                    text.AppendLine("-- menu --");
                    Walk(menu.Master, text, "  ");
                    text.AppendLine("-- page --");
                }
                Walk(page, text, "");
            }

            var dialog = OpenDialog();
            if (dialog is AlertArguments alert)
                text.AppendLine($"!! alert \"{alert.Title}\": {alert.Message}").AppendLine($"   {Buttons(alert.Accept, alert.Cancel)}");
            else if (dialog is ActionSheetArguments sheet)
            {
                text.AppendLine($"!! choose \"{sheet.Title}\"");
                var number = 0;
                foreach (var option in sheet.Buttons ?? Enumerable.Empty<string>())
                    text.AppendLine($"   {++number}. {option}");
                text.AppendLine($"   {Buttons(sheet.Destruction, sheet.Cancel)}");
            }
            return text.ToString();
        }

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
        }

        private void Execute(string command)
        {
            var space = command.IndexOf(' ');
            var verb = space < 0 ? command : command.Substring(0, space);
            var rest = space < 0 ? "" : command.Substring(space + 1).Trim();
            Render();
            if (OpenDialog() is object dialog)
            {
                Answer(dialog, verb, rest);
                return;
            }

            switch (verb)
            {
                case "show":
                    return;
                case "back":
                    Back();
                    return;
                case "tap":
                    Enabled(Find(rest, t => t.Tap != null)).Tap();
                    return;
                case "type":
                    var split = rest.IndexOf(' ');
                    var target = Find(split < 0 ? rest : rest.Substring(0, split), t => t.Type != null, number: false);
                    Enabled(target).Type(split < 0 ? "" : rest.Substring(split + 1));
                    return;
                case "pick":
                case "pull":
                    var last = rest.LastIndexOf(' ');
                    if (verb == "pull")
                        Enabled(Find(rest, t => t.Pull != null, number: false)).Pull();
                    else if (last > 0 && int.TryParse(rest.Substring(last + 1), out var index))
                        Enabled(Find(rest.Substring(0, last), t => t.Pick != null, number: false)).Pick(index);
                    else
                        throw new ScreenException("pick ID N");
                    return;
                default:
                    throw new ScreenException("commands: tap ID [N], type ID TEXT, pick ID N, pull ID, back, show, quit");
            }
        }

        private void Answer(object dialog, string verb, string rest)
        {
            if (dialog is AlertArguments alert)
            {
                if (verb == "back" || verb == "tap" && Same(rest, alert.Cancel))
                    alert.SetResult(false);
                else if (verb == "tap" && alert.Accept != null && Same(rest, alert.Accept))
                    alert.SetResult(true);
                else
                    throw new ScreenException($"answer the alert: {Buttons(alert.Accept, alert.Cancel)}");
            }
            else if (dialog is ActionSheetArguments sheet)
            {
                var options = (sheet.Buttons ?? Enumerable.Empty<string>()).ToList();
                if (verb == "back")
                    sheet.SetResult(sheet.Cancel);
                else if (verb == "pick" && int.TryParse(rest.Split(' ').Last(), out var index) && index >= 1 && index <= options.Count)
                    sheet.SetResult(options[index - 1]);
                else if (verb == "tap" && options.Concat(new[] { sheet.Cancel, sheet.Destruction }).FirstOrDefault(o => o != null && Same(rest, o)) is string chosen)
                    sheet.SetResult(chosen);
                else
                    throw new ScreenException("answer the choice: pick N, or tap an option");
            }
            lock (_dialogs)
                _dialogs.Remove(dialog);
        }

        /// <summary>
        /// The back button: the platform's handling first (closing the menu), else the navigation service goes back.
        /// </summary>
        private void Back()
        {
            if (HardwareBack?.Invoke() == true)
                return;
            // When there is no page to go back to, this only prints a note and the app keeps
            // running. On a device, the back press would leave the app.
            if (App is PrismApplication prism)
                prism.Container.Resolve<INavigationService>().GoBackAsync().ContinueWith(going =>
                {
                    if (going.IsFaulted || !going.Result.Success)
                        _notes.Enqueue("(nothing to go back to: the app goes to the background)");
                }, TaskScheduler.Default);
            else
                App?.MainPage?.SendBackButtonPressed();
        }

        private bool CloseMenu()
        {
            if (!(Menu(PageNavigationService.GetCurrentPage()) is MasterDetailPage menu))
                return false;
            menu.IsPresented = false;
            return true;
        }

        private static MasterDetailPage Menu(Page page)
        {
            for (Element element = page; element != null; element = element.Parent)
                if (element is MasterDetailPage masterDetail && masterDetail.IsPresented)
                    return masterDetail;
            return null;
        }

        /// <summary>
        /// The navigation bar's menu button (Android's drawer toggle): shown for the first page of the side menu's
        /// navigation page when it has a navigation bar and the menu is closed.
        /// </summary>
        private static MasterDetailPage DrawerToggle(Page page) =>
            page?.Parent is NavigationPage navigation && navigation.RootPage == page && NavigationPage.GetHasNavigationBar(page)
            && navigation.Parent is MasterDetailPage masterDetail && masterDetail.Detail == navigation && !masterDetail.IsPresented ? masterDetail : null;

        private object OpenDialog()
        {
            lock (_dialogs)
                return _dialogs.FirstOrDefault();
        }

        /// <summary>Finds a target by AutomationId, else by text; a trailing number picks the Nth match.</summary>
        private Target Find(string key, Func<Target, bool> can, bool number = true)
        {
            var nth = 1;
            var last = key.LastIndexOf(' ');
            if (number && last > 0 && int.TryParse(key.Substring(last + 1), out var parsed))
            {
                nth = parsed;
                key = key.Substring(0, last);
            }
            var matches = _targets.Where(t => t.Id == key && can(t)).ToList();
            if (matches.Count == 0)
                matches = _targets.Where(t => Same(key, t.Text) && can(t)).ToList();
            if (matches.Count == 0)
                throw new ScreenException($"no '{key}' on the screen for that");
            return nth >= 1 && nth <= matches.Count ? matches[nth - 1] : throw new ScreenException($"'{key}' is there {matches.Count} time(s)");
        }

        private static Target Enabled(Target target) =>
            (target.Element as VisualElement)?.IsEnabled ?? (target.Element as MenuItem)?.IsEnabled ?? true ? target
            : throw new ScreenException($"'{target.Id ?? target.Text}' is disabled");

        private void Walk(Element element, StringBuilder text, string indent)
        {
            if (element is VisualElement visual && !visual.IsVisible || element is MenuItem)
                return;
            var enabled = !(element is VisualElement v) || v.IsEnabled;
            switch (element)
            {
                case ListView list:
                    WriteList(list, text, indent, enabled);
                    return;
                case Button button:
                    Add(text, indent, button, button.ImageSource == null ? "Button" : $"Button({Source(button.ImageSource)})", Quote(button.Text), enabled, tap: button.SendClicked);
                    break;
                case ImageButton imageButton:
                    Add(text, indent, imageButton, "ImageButton", Source(imageButton.Source), enabled, tap: imageButton.SendClicked);
                    break;
                case Entry entry:
                    Add(text, indent, entry, entry.IsPassword ? "Entry(password)" : "Entry", Value(entry.Text, entry.Placeholder), enabled,
                        type: value => Type(entry, () => entry.Text = value, entry.SendCompleted));
                    break;
                case Editor editor:
                    Add(text, indent, editor, "Editor", Value(editor.Text, editor.Placeholder), enabled,
                        type: value => Type(editor, () => editor.Text = value, editor.SendCompleted));
                    break;
                case SearchBar search:
                    Add(text, indent, search, "SearchBar", Value(search.Text, search.Placeholder), enabled,
                        type: value => Type(search, () => search.Text = value, search.OnSearchButtonPressed));
                    break;
                // An option is chosen by its number and set as the selected index at once. On
                // Android, the picker opens a list dialog to choose from.
                case Picker picker:
                    Add(text, indent, picker, "Picker", "= " + Quote(picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : null), enabled,
                        pick: index => picker.SelectedIndex = Index(index, picker.Items.Count));
                    for (var i = 0; i < picker.Items.Count; i++)
                        text.AppendLine($"{indent}    {i + 1}. {picker.Items[i]}");
                    break;
                // The date comes from typed text, parsed with the invariant culture, and text that
                // does not parse throws. On Android, the control opens a calendar dialog instead.
                case DatePicker date:
                    Add(text, indent, date, "DatePicker", "= " + date.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), enabled,
                        type: value => Type(date, () => date.Date = DateTime.Parse(value, CultureInfo.InvariantCulture), null));
                    break;
                case Switch toggle:
                    Add(text, indent, toggle, "Switch", toggle.IsToggled ? "on" : "off", enabled, tap: () => toggle.IsToggled = !toggle.IsToggled);
                    break;
                case CheckBox check:
                    Add(text, indent, check, "CheckBox", check.IsChecked ? "checked" : "unchecked", enabled, tap: () => check.IsChecked = !check.IsChecked);
                    break;
                case Label label:
                    var labelText = label.FormattedText?.ToString() ?? label.Text;
                    if (!string.IsNullOrEmpty(labelText) || label.AutomationId != null || Tapper(label) != null)
                        Add(text, indent, label, null, Quote(labelText), enabled);
                    break;
                case Image image:
                    Add(text, indent, image, "Image", Source(image.Source), enabled);
                    break;
                case WebView web:
                    Add(text, indent, web, "WebView", web.Source is UrlWebViewSource url ? url.Url : web.Source is HtmlWebViewSource ? "(html)" : "", enabled);
                    break;
                case ActivityIndicator busy:
                    if (busy.IsRunning)
                        Add(text, indent, busy, "Busy", "", enabled);
                    break;
                case Page _:
                    break;
                default:
                    if (element.AutomationId != null || Tapper(element) != null)
                        Add(text, indent, element, element.GetType().Name, "", enabled);
                    break;
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Walk(child, text, indent);
        }

        private void WriteList(ListView list, StringBuilder text, string indent, bool enabled)
        {
            var state = list.IsRefreshing ? " (refreshing)" : list.IsPullToRefreshEnabled ? " (pull to refresh)" : "";
            var listTarget = Add(text, indent, list, "List", state.Trim(), enabled);
            // A pull starts the refresh by calling BeginRefresh directly, with no swipe gesture as
            // on a device. It is offered only while pull to refresh is enabled and the list allows
            // a refresh.
            if (list.IsPullToRefreshEnabled && list.RefreshAllowed)
                listTarget.Pull = list.BeginRefresh;

            var rows = new List<Action>();
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            var groups = list.IsGroupingEnabled ? Enumerable.Range(0, items.Count).Select(g => items.GetGroup(g)).ToList() : new List<ITemplatedItemsList<Cell>> { items };
            for (var g = 0; g < groups.Count; g++)
            {
                if (list.IsGroupingEnabled)
                    text.AppendLine($"{indent}  -- {CellText(groups[g].HeaderContent)} --");
                for (var i = 0; i < groups[g].Count; i++)
                {
                    var cell = groups[g][i];
                    var (group, row) = (g, i);
                    Action tap = () => { if (list.IsGroupingEnabled) list.NotifyRowTapped(group, row, cell); else list.NotifyRowTapped(row, cell); };
                    rows.Add(tap);
                    var selected = cell.BindingContext != null && Equals(cell.BindingContext, list.SelectedItem) ? " *" : "";
                    var rowText = CellText(cell);
                    text.AppendLine($"{indent}  {rows.Count}. {rowText}{selected}");
                    _targets.Add(new Target { Id = list.AutomationId, Text = rowText, Element = list, Tap = tap });
                }
            }
            listTarget.Pick = index => rows[Index(index, rows.Count)]();
        }

        private string CellText(Cell cell)
        {
            switch (cell)
            {
                case TextCell textCell:
                    return string.Join(" | ", new[] { textCell.Text, textCell.Detail }.Where(s => !string.IsNullOrEmpty(s)));
                case SwitchCell switchCell:
                    return $"{switchCell.Text} | {(switchCell.On ? "on" : "off")}";
                case EntryCell entryCell:
                    return $"{entryCell.Label} | {Quote(entryCell.Text)}";
                case ViewCell viewCell when viewCell.View != null:
                    var inner = new StringBuilder();
                    Walk(viewCell.View, inner, "");
                    return string.Join(" | ", inner.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
                default:
                    return cell?.BindingContext?.ToString() ?? "";
            }
        }

        private Target Add(StringBuilder text, string indent, Element element, string kind, string value, bool enabled,
            Action tap = null, Action<string> type = null, Action<int> pick = null)
        {
            var id = element.AutomationId;
            var line = string.Join(" ", new[] { kind, id == null ? null : $"[{id}]", value, enabled ? null : "(disabled)" }.Where(s => !string.IsNullOrEmpty(s)));
            text.AppendLine(indent + line);
            var touch = Touches.Select(t => t(element)).FirstOrDefault(action => action != null);
            var target = new Target { Id = id, Text = Unquote(value), Element = element, Tap = touch ?? tap ?? Tapper(element), Type = type, Pick = pick };
            _targets.Add(target);
            return target;
        }

        /// <summary>The tap of a view's tap gesture recognizers (their command with its parameter, and Tapped).</summary>
        private static Action Tapper(Element element)
        {
            var taps = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
            return taps == null || taps.Count == 0 ? null : () => taps.ForEach(tap => tap.SendTapped((View)element));
        }

        /// <summary>Typing: the control gets the focus, takes the text, is completed (Enter) and loses the focus.</summary>
        private static void Type(VisualElement element, Action set, Action complete)
        {
            // Focus is set straight on the element, with no on-screen keyboard. The text arrives
            // in one assignment, not character by character as typing on Android changes it.
            element.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            set();
            complete?.Invoke();
            element.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
        }

        private void Attach(Application app)
        {
            App = app;
            app.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(Application.MainPage) && app.MainPage != null)
                    Shown(app.MainPage, true);
            };
            app.ModalPushed += (sender, args) => Shown(args.Modal, true);
            app.DescendantAdded += (sender, args) => Shown(args.Element, false);
            if (app.MainPage != null)
                foreach (var page in new[] { app.MainPage }.Concat(app.MainPage.Navigation.ModalStack))
                    Shown(page, true);
        }

        /// <summary>A shown element has its platform (so its alerts are shown); a page is also told to PageShown.</summary>
        private void Shown(Element element, bool descendants)
        {
            if (element is VisualElement visual)
                visual.IsPlatformEnabled = true;
            if (element is Page page)
                PageShown?.Invoke(page);
            if (descendants)
                foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                    Shown(child, true);
        }

        /// <summary>
        /// Waits until no callback is queued, the thread pool has done no more than one item per poll for <see cref="Quiet"/> (or, while an
        /// async command still runs and no alert waits for an answer, <see cref="QuietWhileRunning"/>), or MaxWait.
        /// </summary>
        private void Settle()
        {
            var total = Stopwatch.StartNew();
            var quiet = Stopwatch.StartNew();
            var done = ThreadPool.CompletedWorkItemCount;
            while (total.Elapsed < MaxWait)
            {
                Thread.Sleep(10);
                // A single work item in a poll is a background poller's (a test host checks on its parent every 100 ms), not the app's.
                var now = ThreadPool.CompletedWorkItemCount;
                var worked = now - done > 1;
                done = now;
                if (worked || ThreadPool.PendingWorkItemCount > 0 || !_context.Idle || Busy(PageNavigationService.GetCurrentPage()))
                    quiet.Restart();
                else if (quiet.Elapsed >= (_context.Running && OpenDialog() == null ? QuietWhileRunning : Quiet))
                    return;
            }
        }

        /// <summary>True while the page shows it is working: a running busy indicator or a list refreshing.</summary>
        private static bool Busy(Element element) =>
            element is ActivityIndicator busy && busy.IsVisible && busy.IsRunning || element is ListView list && list.IsRefreshing
            || element != null && !(element is VisualElement hidden && !hidden.IsVisible) && ((IElementController)element).LogicalChildren.ToList().Any(Busy);

        private static int Index(int number, int count) =>
            number >= 1 && number <= count ? number - 1 : throw new ScreenException($"choose 1 to {count}");
        private static bool Same(string key, string text) => text != null && string.Equals(key.Trim('"'), text, StringComparison.OrdinalIgnoreCase);
        private static string Quote(string text) => $"\"{text?.Replace("\n", "\\n")}\"";
        private static string Unquote(string value) => value?.StartsWith("= ") == true ? value.Substring(2).Trim('"') : value?.Trim('"');
        private static string Value(string text, string placeholder) => "= " + Quote(text) + (string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(placeholder) ? $" (placeholder \"{placeholder}\")" : "");
        private static string Source(ImageSource source) => source is FileImageSource file ? file.File : source is UriImageSource uri ? uri.Uri?.ToString() : source == null ? "(none)" : "(image)";
        private static string Buttons(string first, string second) => string.Join(" ", new[] { first, second }.Where(b => b != null).Select(b => $"[{b}]"));

        private class Target
        {
            public string Id;
            public string Text;
            public Element Element;
            public Action Tap;
            public Action<string> Type;
            public Action<int> Pick;
            public Action Pull;
        }

        private class ScreenException : Exception
        {
            public ScreenException(string message) : base(message) { }
        }

        /// <summary>
        /// The main thread's context: callbacks posted to it run on the thread pool (so a caller blocking on a task
        /// never waits on itself), are counted until done, and exceptions of async void methods are kept for the screen.
        /// </summary>
        private class TrackingContext : SynchronizationContext
        {
            private int _operations;
            private int _queued;

            public ConcurrentQueue<Exception> Errors { get; } = new ConcurrentQueue<Exception>();
            public bool Idle => Volatile.Read(ref _queued) == 0;
            public bool Running => Volatile.Read(ref _operations) > 0;

            public override void OperationStarted() => Interlocked.Increment(ref _operations);
            public override void OperationCompleted() => Interlocked.Decrement(ref _operations);
            public override SynchronizationContext CreateCopy() => this;
            /// <summary>
            /// Send runs the callback at once on the calling thread. The Android main-thread
            /// context instead runs it on the UI thread.
            /// </summary>
            public override void Send(SendOrPostCallback callback, object state) => Run(callback, state);

            /// <summary>
            /// Each posted callback runs on a thread-pool thread, so two posted callbacks can run
            /// at the same time and in any order. Android's main-thread context runs them one at a
            /// time, in order, on the UI thread.
            /// </summary>
            public override void Post(SendOrPostCallback callback, object state)
            {
                Interlocked.Increment(ref _queued);
                ThreadPool.UnsafeQueueUserWorkItem(_ =>
                {
                    Run(callback, state);
                    Interlocked.Decrement(ref _queued);
                }, null);
            }

            private void Run(SendOrPostCallback callback, object state)
            {
                var previous = Current;
                SetSynchronizationContext(this);
                try
                {
                    callback(state);
                }
                catch (Exception ex)
                {
                    // The exception is kept and shown with the next screen, and the program goes
                    // on. On Android, an unhandled exception from an async void method ends the
                    // app.
                    Errors.Enqueue(ex);
                }
                finally
                {
                    SetSynchronizationContext(previous);
                }
            }
        }
    }
}
