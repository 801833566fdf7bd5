namespace DalviNia;

// What the XAML compiler would generate from App.xaml; there is no XAML compiler on Linux, so the
// project has no .xaml files. WinUI resolves the types of XamlControlsResources, merged at the top
// of OnLaunched, through the application's IXamlMetadataProvider.
public partial class App : Microsoft.UI.Xaml.Markup.IXamlMetadataProvider
{
    Microsoft.UI.Xaml.XamlTypeInfo.XamlControlsXamlMetaDataProvider metadata;

    void InitializeComponent()
    {
        Microsoft.UI.Xaml.XamlTypeInfo.XamlControlsXamlMetaDataProvider.Initialize();
        metadata = new();
    }

    public Microsoft.UI.Xaml.Markup.IXamlType GetXamlType(Type type) => metadata.GetXamlType(type);
    public Microsoft.UI.Xaml.Markup.IXamlType GetXamlType(string fullName) => metadata.GetXamlType(fullName);
    public Microsoft.UI.Xaml.Markup.XmlnsDefinition[] GetXmlnsDefinitions() => metadata.GetXmlnsDefinitions();
}

public static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        WinRT.ComWrappersSupport.InitializeComWrappers();
        Microsoft.UI.Xaml.Application.Start(_ =>
        {
            SynchronizationContext.SetSynchronizationContext(new Microsoft.UI.Dispatching.DispatcherQueueSynchronizationContext(Microsoft.UI.Dispatching.DispatcherQueue.GetForCurrentThread()));
            new App();
        });
    }
}
