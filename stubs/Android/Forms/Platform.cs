// Stand-in for Xamarin.Forms.Platform.Android: FormsAppCompatActivity (loads and shows the app), ViewRenderer
// and ElementChangedEventArgs, and the headless platform behind them: the modal stack, Appearing and
// Disappearing as pages are shown and hidden, renderers for the shown views, alerts and the back button.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Android.StandIn;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        // The activity whose app the stand-in screen shows.
        internal static FormsAppCompatActivity Current { get; private set; }

        internal PageHost Host { get; private set; }

        internal bool Finished { get; private set; }

        protected void LoadApplication(Application application)
        {
            Current = this;
            Host = new PageHost(application, this);
            // Android starts the activity (and so the app) once OnCreate has returned.
            StandInDevice.MainLooper.Post(() =>
            {
                application.SendStart();
                Host.Refresh();
            });
        }

        // The back button: the top page may handle it, a modal page is popped, else the activity finishes.
        public virtual void OnBackPressed()
        {
            if (Host.HandleBack())
            {
                return;
            }
            Finished = true;
            StandInDevice.Report("activity", "finished " + GetType().Name);
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    interface IStandInRenderer
    {
        void SetElement(VisualElement element);

        global::Android.Views.View NativeView { get; }

        void Detach();
    }

    public class ViewRenderer<TElement, TNativeView> : global::Android.Views.View, IStandInRenderer
        where TElement : View where TNativeView : global::Android.Views.View
    {
        public ViewRenderer(global::Android.Content.Context context) : base(context)
        {
        }

        public TElement Element { get; private set; }

        public TNativeView Control { get; private set; }

        global::Android.Views.View IStandInRenderer.NativeView => Control;

        protected void SetNativeControl(TNativeView control) => Control = control;

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        void IStandInRenderer.SetElement(VisualElement element)
        {
            var old = Element;
            if (old != null)
            {
                old.PropertyChanged -= OnElementPropertyChanged;
            }
            Element = (TElement)element;
            Element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, Element));
        }

        void IStandInRenderer.Detach()
        {
            Element.PropertyChanged -= OnElementPropertyChanged;
            Control?.Dispose();
        }
    }

    // The headless window: the modal stack (the app's navigation goes here), which pages are shown, and the
    // renderers of their views.
    sealed class PageHost : INavigation
    {
        static readonly object alertSubscriber = new object();
        readonly Application app;
        readonly FormsAppCompatActivity activity;
        readonly List<Page> modals = new List<Page>();
        readonly HashSet<Element> hooked = new HashSet<Element>();
        readonly Dictionary<VisualElement, IStandInRenderer> renderers = new Dictionary<VisualElement, IStandInRenderer>();
        List<Page> shown = new List<Page>();
        bool refreshPosted;

        public PageHost(Application app, FormsAppCompatActivity activity)
        {
            this.app = app;
            this.activity = activity;
            app.NavigationProxy.Inner = this;
            Hook(app);
        }

        public Application App => app;

        public IReadOnlyList<Page> ModalStack => modals;

        public IReadOnlyList<Page> NavigationStack => new List<Page>();

        // The page on top: the top modal page, else the MainPage.
        public Page Top => modals.LastOrDefault() ?? app.MainPage;

        // Alerts are answered with their first button, a moment later as a person would.
        public static void SubscribeAlerts()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(alertSubscriber, Page.AlertSignalName, (page, a) =>
            {
                StandInDevice.Report("alert", $"{a.Title}: {a.Message} [{string.Join("/", new[] { a.Accept, a.Cancel }.Where(b => b != null))}]");
                StandInDevice.MainLooper.Post(() => a.SetResult(a.Accept != null));
            });
        }

        public Task PushModalAsync(Page page) => PushModalAsync(page, true);

        public Task PushModalAsync(Page page, bool animated)
        {
            modals.Add(page);
            Refresh();
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => PopModalAsync(true);

        public Task<Page> PopModalAsync(bool animated)
        {
            var page = modals.Last();
            modals.RemoveAt(modals.Count - 1);
            Refresh();
            return Task.FromResult(page);
        }

        // Outside a NavigationPage these fail as on Android.
        public Task PushAsync(Page page) => throw NoNavigationPage();

        public Task PushAsync(Page page, bool animated) => throw NoNavigationPage();

        public Task<Page> PopAsync() => throw NoNavigationPage();

        public Task<Page> PopAsync(bool animated) => throw NoNavigationPage();

        public Task PopToRootAsync() => throw NoNavigationPage();

        public Task PopToRootAsync(bool animated) => throw NoNavigationPage();

        public void InsertPageBefore(Page page, Page before) => throw NoNavigationPage();

        public void RemovePage(Page page) => throw NoNavigationPage();

        static Exception NoNavigationPage() => new InvalidOperationException("PushAsync is not supported globally on Android, please use a NavigationPage.");

        // Sends Disappearing to pages no longer shown and Appearing to newly shown ones, then gives their
        // views renderers and drops the renderers of views that left the app.
        public void Refresh()
        {
            var now = new List<Page>();
            Collect(Top, now);
            foreach (var page in shown.Except(now).Reverse())
            {
                page.SendDisappearing();
            }
            foreach (var page in now.Except(shown))
            {
                Hook(page);
                // A shown page has a platform: its pending alerts go out now.
                page.IsPlatformEnabled = true;
                page.SendAppearing();
            }
            shown = now;
            // Android renders the whole MainPage tree, even under a modal page, so its alerts go out too.
            var tree = new List<Page>();
            Collect(app.MainPage, tree);
            tree.ForEach(page => page.IsPlatformEnabled = true);
            foreach (var page in now)
            {
                AttachRenderers(page);
            }
            foreach (var view in renderers.Keys.Where(v => !InApp(v)).ToList())
            {
                renderers[view].Detach();
                renderers.Remove(view);
            }
        }

        static void Collect(Page page, List<Page> pages)
        {
            if (page == null)
            {
                return;
            }
            pages.Add(page);
            if (page is FlyoutPage flyout)
            {
                // Android keeps the drawer's page attached beside the detail.
                Collect(flyout.Flyout, pages);
                Collect(flyout.Detail, pages);
            }
            else if (page is IPageContainer<Page> container)
            {
                Collect(container.CurrentPage, pages);
            }
        }

        void Hook(Element element)
        {
            if (hooked.Add(element))
            {
                element.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == "MainPage" || e.PropertyName == "CurrentPage" || e.PropertyName == "Detail" || e.PropertyName == "Flyout")
                    {
                        PostRefresh();
                    }
                };
            }
        }

        void PostRefresh()
        {
            if (!refreshPosted)
            {
                refreshPosted = true;
                StandInDevice.MainLooper.Post(() =>
                {
                    refreshPosted = false;
                    Refresh();
                });
            }
        }

        // Popped modal pages keep the app as parent, so the root page must still be on the stack.
        bool InApp(Element element)
        {
            while (element?.Parent != null && element.Parent != app)
            {
                element = element.Parent;
            }
            return element == app.MainPage || modals.Contains(element);
        }

        void AttachRenderers(Element element)
        {
            if (element is VisualElement view)
            {
                GetRenderer(view);
            }
            if (!(element is Page) || element is ContentPage)
            {
                foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                {
                    AttachRenderers(child);
                }
            }
        }

        // The native view of the view's ExportRenderer renderer, made once per view; null without one.
        public global::Android.Views.View GetRenderer(VisualElement view)
        {
            if (!renderers.TryGetValue(view, out var renderer))
            {
                var type = Registrar.Registered.GetHandlerType(view.GetType());
                if (type == null || !typeof(IStandInRenderer).IsAssignableFrom(type))
                {
                    return null;
                }
                renderer = (IStandInRenderer)Activator.CreateInstance(type, activity);
                renderers[view] = renderer;
                renderer.SetElement(view);
            }
            return renderer.NativeView;
        }

        // Back: a shown drawer closes; the top modal page may handle it or is popped; else the MainPage
        // may handle it (a NavigationPage pops). False when nothing took it.
        public bool HandleBack()
        {
            if (Top is FlyoutPage flyout && flyout.IsPresented)
            {
                flyout.IsPresented = false;
                return true;
            }
            if (modals.Count > 0)
            {
                if (!modals.Last().SendBackButtonPressed())
                {
                    app.NavigationProxy.PopModalAsync();
                }
                return true;
            }
            return app.MainPage?.SendBackButtonPressed() ?? false;
        }
    }
}
