// Stand-in for the phone's screen and touch: not part of Android's API. Used by the examples and by tests:
//   Screen.Render()           the page on top as text; everything that can be tapped is numbered [N]
//   Screen.Tap(n), Type(n, text), Toggle(n), Back(), Pull(), Wait(seconds), Jobs(), Push(title, body)
//                             run the action (on the main looper for the UI ones), wait for the looper to go
//                             idle and return the screen text again
//   Screen.Run(input, output) the command loop: tap N, type N text, toggle N, back, pull, screen, wait S,
//                             jobs, push TITLE|BODY, quit
// Lines: "== Title ==", labels' text, "[N] (Button text)", "[N] entry: text", "[N] switch on|off", "image <source>",
// "[N] ☰ menu"; a list row, an item or a tappable view is one line with its parts joined by " | ".
// Numbers refer to the last rendered screen. The app shown is the last FormsAppCompatActivity that loaded one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Android.StandIn
{
    public static class Screen
    {
        static readonly List<(Element Element, Action Tap)> targets = new List<(Element, Action)>();
        // Item views made for each CollectionView, kept by item so a tap reaches the view the text came from.
        static readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> itemViews = new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();
        static FlyoutPage openDrawer;
        static Page shownPage;

        public static string Render()
        {
            StandInDevice.MainLooper.WaitIdle();
            return StandInDevice.MainLooper.Send(RenderNow);
        }

        // A tap on a shown drawer's row closes the drawer afterwards, as Android does.
        public static string Tap(int n) => OnMain(() =>
        {
            var drawer = openDrawer;
            Target(n).Tap?.Invoke();
            if (drawer != null)
            {
                drawer.IsPresented = false;
            }
        });

        public static string Type(int n, string text) => OnMain(() =>
        {
            // Typing on a device changes the text per keystroke and raises Completed only on the
            // return key; here the whole text is set at once and an Entry always gets Completed.
            var input = (InputView)Target(n).Element;
            input.Text = text;
            (input as Entry)?.SendCompleted();
        });

        public static string Toggle(int n) => OnMain(() =>
        {
            var toggle = (Switch)Target(n).Element;
            toggle.IsToggled = !toggle.IsToggled;
        });

        public static string Back() => OnMain(() => FormsAppCompatActivity.Current.OnBackPressed());

        /// <summary>
        /// No swipe is simulated: IsRefreshing is set on the first RefreshView found in the shown
        /// page's logical tree, and a page without one throws on the null result.
        /// </summary>
        public static string Pull() => OnMain(() => FindRefreshView(shownPage).IsRefreshing = true);

        public static string Wait(double seconds) => After(() => System.Threading.Thread.Sleep(TimeSpan.FromSeconds(seconds)));

        public static string Jobs() => After(AndroidX.Work.WorkManager.RunDueWork);

        public static string Push(string title, string body) => After(() => Firebase.Messaging.FirebaseMessagingService.Deliver(title, body));

        public static void Run(TextReader input, TextWriter output)
        {
            output.WriteLine(Render());
            string line;
            while ((line = input.ReadLine()) != null)
            {
                var words = line.Trim().Split(new[] { ' ' }, 2);
                var arg = words.Length > 1 ? words[1] : "";
                try
                {
                    switch (words[0])
                    {
                        case "":
                            continue;
                        case "quit":
                            return;
                        case "tap":
                            output.WriteLine(Tap(int.Parse(arg)));
                            break;
                        case "type":
                            var typed = arg.Split(new[] { ' ' }, 2);
                            output.WriteLine(Type(int.Parse(typed[0]), typed.Length > 1 ? typed[1] : ""));
                            break;
                        case "toggle":
                            output.WriteLine(Toggle(int.Parse(arg)));
                            break;
                        case "back":
                            output.WriteLine(Back());
                            break;
                        case "pull":
                            output.WriteLine(Pull());
                            break;
                        case "screen":
                            output.WriteLine(Render());
                            break;
                        case "wait":
                            output.WriteLine(Wait(double.Parse(arg, CultureInfo.InvariantCulture)));
                            break;
                        case "jobs":
                            output.WriteLine(Jobs());
                            break;
                        case "push":
                            var message = arg.Split(new[] { '|' }, 2);
                            output.WriteLine(Push(message[0], message.Length > 1 ? message[1] : ""));
                            break;
                        default:
                            output.WriteLine("commands: tap N, type N text, toggle N, back, pull, screen, wait S, jobs, push TITLE|BODY, quit");
                            break;
                    }
                }
                catch (Exception e)
                {
                    output.WriteLine("[error] " + e.Message);
                }
            }
        }

        static string OnMain(Action action) => After(() => StandInDevice.MainLooper.Send(action));

        static string After(Action action)
        {
            action();
            StandInDevice.MainLooper.WaitIdle();
            return StandInDevice.MainLooper.Send(RenderNow);
        }

        static (Element Element, Action Tap) Target(int n)
        {
            if (n < 1 || n > targets.Count)
            {
                throw new ArgumentException($"no [{n}] on the screen");
            }
            return targets[n - 1];
        }

        static string Number(Element element, Action tap)
        {
            targets.Add((element, tap));
            return $"[{targets.Count}] ";
        }

        // The shown page: the top modal page, else the MainPage, down through flyouts and navigation pages.
        static string RenderNow()
        {
            targets.Clear();
            openDrawer = null;
            shownPage = null;
            var activity = FormsAppCompatActivity.Current;
            if (activity?.Host?.Top == null || activity.Finished)
            {
                return "(no app shown)";
            }
            var page = activity.Host.Top;
            FlyoutPage menu = null;
            while (page is FlyoutPage || page is IPageContainer<Page>)
            {
                if (page is FlyoutPage flyout)
                {
                    openDrawer = flyout.IsPresented ? flyout : null;
                    menu = flyout.IsPresented ? null : flyout;
                    page = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                }
                else
                {
                    // A pushed page shows the back arrow in place of the menu button.
                    menu = (page as NavigationPage)?.StackDepth > 1 ? null : menu;
                    page = ((IPageContainer<Page>)page).CurrentPage;
                }
            }
            shownPage = page;
            var lines = new List<string> { $"== {page?.Title ?? page?.GetType().Name} ==" };
            if (menu != null)
            {
                lines.Add(Number(menu, () => menu.IsPresented = true) + "☰ menu");
            }
            if (page != null)
            {
                Walk(page, lines);
            }
            return string.Join(System.Environment.NewLine, lines);
        }

        // Adds what the element shows to parts; rows, tappable views and horizontal stacks make one part.
        static void Walk(Element element, List<string> parts)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            if (element is View view)
            {
                var native = FormsAppCompatActivity.Current.Host.GetRenderer(view);
                if (native != null)
                {
                    parts.Add(native.StandInDescription);
                    return;
                }
                var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (tap != null)
                {
                    var number = Number(view, () => tap.SendTapped(view));
                    parts.Add(number + Joined(view, Content));
                    return;
                }
            }
            if (element is StackLayout stack && stack.Orientation == StackOrientation.Horizontal)
            {
                parts.Add(Joined(stack, Content));
                return;
            }
            Content(element, parts);
        }

        static string Joined<T>(T element, Action<T, List<string>> walk)
        {
            var inner = new List<string>();
            walk(element, inner);
            return string.Join(" | ", inner.Where(p => p != ""));
        }

        static void Content(Element element, List<string> parts)
        {
            switch (element)
            {
                case Label label:
                    var text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                    if (label.TextType == TextType.Html)
                    {
                        // Only tags are stripped; entities such as &amp; stay as written, where
                        // Android would show the character.
                        text = Regex.Replace(text ?? "", "<[^>]+>", "");
                    }
                    if (!string.IsNullOrEmpty(text))
                    {
                        parts.Add(text);
                    }
                    break;
                case Button button:
                    parts.Add(Number(button, button.SendClicked) + $"({button.Text})");
                    break;
                case ImageButton imageButton:
                    parts.Add(Number(imageButton, imageButton.SendClicked) + "image " + SourceName(imageButton.Source));
                    break;
                case InputView input:
                    parts.Add(Number(input, null) + "entry: " + (string.IsNullOrEmpty(input.Text) ? $"({input.Placeholder})" : input.Text));
                    break;
                case Switch toggle:
                    parts.Add(Number(toggle, () => toggle.IsToggled = !toggle.IsToggled) + "switch " + (toggle.IsToggled ? "on" : "off"));
                    break;
                case Image image:
                    parts.Add("image " + SourceName(image.Source));
                    break;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning)
                    {
                        parts.Add("(busy)");
                    }
                    break;
                case ProgressBar progress:
                    parts.Add($"progress {Math.Round(progress.Progress * 100)}%");
                    break;
                case ListView list:
                    var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                    // Android's ListView makes rows only as they scroll into view; here every
                    // templated cell is listed and numbered, however long the list.
                    for (var i = 0; i < cells.Count; i++)
                    {
                        var index = i;
                        var cell = cells[i];
                        var number = Number(cell, () => list.NotifyRowTapped(index, cell));
                        parts.Add(number + Joined(cell, CellContent));
                    }
                    break;
                case ItemsView items:
                    ItemsContent(items, parts);
                    break;
                default:
                    foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                    {
                        Walk(child, parts);
                    }
                    break;
            }
        }

        static void CellContent(Cell cell, List<string> parts)
        {
            switch (cell)
            {
                case ViewCell viewCell:
                    Walk(viewCell.View, parts);
                    break;
                case TextCell textCell:
                    if (textCell is ImageCell imageCell)
                    {
                        parts.Add("image " + SourceName(imageCell.ImageSource));
                    }
                    parts.Add(textCell.Text ?? "");
                    parts.Add(textCell.Detail ?? "");
                    break;
            }
        }

        // CollectionView items from ItemTemplate (a grouped one: each group's header, then its items).
        static void ItemsContent(ItemsView items, List<string> parts)
        {
            // Android's CollectionView makes views only for visible items and reuses them; here
            // one view is made per item and kept by item between renders, so items equal by Equals
            // share one view.
            var old = itemViews.GetOrCreateValue(items);
            var made = new Dictionary<object, View>();
            var grouped = items as GroupableItemsView;
            void Item(object item, object key, DataTemplate template)
            {
                if (!old.TryGetValue(key, out var view))
                {
                    if (template is DataTemplateSelector selector)
                    {
                        template = selector.SelectTemplate(item, items);
                    }
                    view = template == null ? new Label { Text = item?.ToString() } : (View)template.CreateContent();
                    view.BindingContext = item;
                    items.AddLogicalChild(view);
                }
                made[key] = view;
                parts.Add(Joined(view, Walk));
            }
            // A CollectionView's Header and Footer and a grouped view's GroupFooterTemplate, which
            // a device shows, are not rendered.
            foreach (var item in items.ItemsSource ?? new object[0])
            {
                if (grouped != null && grouped.IsGrouped)
                {
                    Item(item, Tuple.Create("header", item), grouped.GroupHeaderTemplate);
                    foreach (var child in (IEnumerable)item)
                    {
                        Item(child, child, items.ItemTemplate);
                    }
                }
                else
                {
                    Item(item, item, items.ItemTemplate);
                }
            }
            foreach (var gone in old.Where(e => !made.ContainsKey(e.Key)))
            {
                items.RemoveLogicalChild(gone.Value);
            }
            old.Clear();
            foreach (var e in made)
            {
                old[e.Key] = e.Value;
            }
            if (made.Count == 0 && items.EmptyView != null)
            {
                if (items.EmptyView is View empty)
                {
                    Walk(empty, parts);
                }
                else
                {
                    parts.Add(items.EmptyView.ToString());
                }
            }
        }

        // A file name, a URI, or the resource id an embedded-resource source was made from.
        static string SourceName(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file:
                    return file.File;
                case UriImageSource uri:
                    return uri.Uri?.ToString();
                case StreamImageSource stream:
                    return CapturedName(stream.Stream?.Target) ?? "(stream)";
                default:
                    return source == null ? "(none)" : source.GetType().Name;
            }
        }

        // The first string a stream's lambda captured, looking through the lambdas it wraps.
        static string CapturedName(object closure) => closure?.GetType().GetFields().Select(f => f.GetValue(closure))
            .Select(v => v is Delegate d ? CapturedName(d.Target) : v as string).FirstOrDefault(v => v != null);

        static RefreshView FindRefreshView(Element element)
        {
            if (element is RefreshView refresh)
            {
                return refresh;
            }
            return ((IElementController)element).LogicalChildren.Select(FindRefreshView).FirstOrDefault(r => r != null);
        }
    }
}
