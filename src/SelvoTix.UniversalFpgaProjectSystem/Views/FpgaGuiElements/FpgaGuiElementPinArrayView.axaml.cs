using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Styling;

namespace SelvoTix.UniversalFpgaProjectSystem.Views.FpgaGuiElements
{
    public class FpgaGuiElementPinArrayView : UserControl
    {
        public FpgaGuiElementPinArrayView()
        {
            InitializeComponent();
        }

        [GeneratedCode ("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.1.0")]
        [ExcludeFromCodeCoverage]
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
        }
    }
}
