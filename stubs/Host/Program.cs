// Stand-in for the MAUI platform that hosts the app on a phone. It starts the app as the platform
// does, gives the page the named font sizes and the alerts that a platform would, prints what the
// screen shows, and takes the user's typing and taps from standard input, a line at a time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using CyviBex;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Hosting;

namespace Host
{
    public static class Program
    {
        /// <summary>
        /// Starts the app as the platform does and returns its window, with handlers on the window
        /// and its page so that the page's alerts reach this host. As on a phone, the app's local
        /// data folder exists before the app starts.
        /// </summary>
        public static Window Start()
        {
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            DependencyService.Register<IFontNamedSizeService, FontNamedSizeService>();
            MauiApp mauiApp = MauiProgram.CreateMauiApp();
            IApplication application = mauiApp.Services.GetRequiredService<IApplication>();
            Window window = (Window)application.CreateWindow(null);

            ServiceCollection services = new ServiceCollection();
            services.AddKeyedSingleton<Func<Page, AlertArguments, Task<bool>>>("Microsoft.Maui.Controls.DisplayAlert", (provider, key) => ShowAlert);
            MauiContext context = new MauiContext(services.BuildServiceProvider());

            WindowHandler windowHandler = new WindowHandler();
            windowHandler.SetMauiContext(context);
            window.Handler = windowHandler;
            PageHandler pageHandler = new PageHandler();
            pageHandler.SetMauiContext(context);
            window.Page.Handler = pageHandler;
            return window;
        }

        public static void Main(string[] args)
        {
            Page page = Start().Page;
            List<Element> elements = ((IVisualTreeElement)page).GetVisualTreeDescendants().OfType<Element>().ToList();
            foreach (Element element in elements)
            {
                if (element is Label label)
                {
                    Console.WriteLine(label.Text);
                }
                else if (element is Entry entry)
                {
                    Console.WriteLine(entry.Placeholder);
                }
                else if (element is Picker picker)
                {
                    Console.WriteLine(string.Join(", ", picker.Items));
                }
                else if (element is Button button)
                {
                    Console.WriteLine("[" + button.Text + "]");
                }
            }

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] parts = line.Trim().Split(' ', 2);
                string text = parts.Length > 1 ? parts[1] : string.Empty;
                if (parts[0] == "tap")
                {
                    Button button = elements.OfType<Button>().FirstOrDefault(b => b.Text == text);
                    if (button == null)
                    {
                        Console.WriteLine("No button " + text);
                        continue;
                    }
                    button.SendClicked();
                    foreach (Label label in elements.OfType<Label>().Where(l => !string.IsNullOrEmpty(l.StyleId)))
                    {
                        Console.WriteLine(label.StyleId + ": " + label.Text);
                    }
                }
                else
                {
                    object named = page.FindByName(parts[0]);
                    if (named is Entry entry)
                    {
                        entry.Text = text;
                    }
                    else if (named is Picker picker)
                    {
                        picker.SelectedIndex = picker.Items.IndexOf(text);
                    }
                    else if (named is DatePicker datePicker)
                    {
                        datePicker.Date = DateTime.ParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        Console.WriteLine("No entry, picker or date picker named " + parts[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Prints the alert and completes at once with false, the result a cancel tap gives. On a
        /// phone the platform shows a dialog, and the task completes only when the user dismisses
        /// it.
        /// </summary>
        static Task<bool> ShowAlert(Page page, AlertArguments arguments)
        {
            Console.WriteLine(arguments.Title + ": " + arguments.Message + " [" + arguments.Cancel + "]");
            return Task.FromResult(false);
        }

        class FontNamedSizeService : IFontNamedSizeService
        {
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                return size switch
                {
                    NamedSize.Micro or NamedSize.Caption => 12,
                    NamedSize.Small => 14,
                    NamedSize.Large or NamedSize.Subtitle => 20,
                    NamedSize.Header or NamedSize.Title => 24,
                    _ => 16,
                };
            }
        }

        class WindowHandler : ElementHandler<Window, object>
        {
            public WindowHandler() : base(ElementMapper)
            {
            }

            /// <summary>
            /// The platform element is a bare object, so nothing is drawn. A real handler creates a
            /// native control for mapped properties to update.
            /// </summary>
            protected override object CreatePlatformElement()
            {
                return new object();
            }
        }

        class PageHandler : ViewHandler<Page, object>
        {
            public PageHandler() : base(ViewMapper)
            {
            }

            /// <summary>
            /// As with the window, the page's platform view is a bare object, where a real page
            /// handler builds a native view.
            /// </summary>
            protected override object CreatePlatformView()
            {
                return new object();
            }
        }
    }
}
