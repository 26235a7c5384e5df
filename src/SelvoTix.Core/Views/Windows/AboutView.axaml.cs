/*
 * The about window loads its Avalonia markup into itself during construction through the XAML
 * loader.
 */
#pragma warning disable 436
#pragma warning disable 1591
namespace SelvoTix.Core.Views.Windows;
public partial class AboutView : global::SelvoTix.Essentials.Controls.FlexibleWindow
{
    public AboutView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Passing false skips the markup load, leaving the window without its declared content.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.1.0")]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
        {
            global::Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
        }
    }
}
