/*
 * A preferences wrap-panel item whose button click calls Update on the shared CheckWebView2
 * instance.
 */
using System.Windows;
using RalmeVik.Components;

namespace RalmeVik.Items
{
    /// <summary>
    /// Interaction logic for Pref_DownloadVideoPlugin.xaml
    /// </summary>
    public partial class Pref_DownloadVideoPlugin : Pref_WrapPanelItem
    {
        public Pref_DownloadVideoPlugin()
        {
            // Builds the controls declared in the matching XAML markup.
            InitializeComponent();
        }

        private void MyButton_Click(object sender, RoutedEventArgs e)
        {
            QuabeNor.Xaml.CheckWebView2.Instance.Update();
        }
    }
}
