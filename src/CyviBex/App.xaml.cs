/*
 * Loads the app's XAML resources when constructed and gives each window the platform asks for a
 * new MainPage.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace CyviBex
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
        }

        protected override Window CreateWindow(IActivationState activationState)
        {
            return new Window(new MainPage());
        }
    }
}
