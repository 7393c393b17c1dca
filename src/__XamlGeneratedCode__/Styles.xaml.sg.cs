#pragma warning disable
using global::System;
using global::System.Collections.Generic;
using global::System.Linq;
using global::System.Text;
using global::System.Threading.Tasks;
using global::Microsoft.Maui;
using global::Microsoft.Maui.Controls;
using global::Microsoft.Maui.Controls.Shapes;
using global::Microsoft.Maui.Controls.Xaml;
using global::Microsoft.Maui.Graphics;

namespace __XamlGeneratedCode__
{
    [global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    public partial class __TypeD5DDC040707D9A60 : global::Microsoft.Maui.Controls.ResourceDictionary
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
        public __TypeD5DDC040707D9A60()
        {
            // Called on each construction, so every new instance runs its own setup rather than
            // sharing one.
            InitializeComponent();
        }
    }
}
