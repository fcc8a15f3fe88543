using System.Windows;
using System.Windows.Controls;

namespace QuabeNor
{
    /// <summary>
    ///     Permet d'ajouter une colonne pour chaque fils ajouté en cours de fonctionnement
    /// </summary>
    public class MyGridPanel : Grid
    {
        public MyGridPanel()
        {
            Loaded += MyGridPanel_Loaded;
        }

        /// <summary>
        /// Gives each child present at load an equal star column, with child i in column i. This
        /// handler gives no column to children added later.
        /// </summary>
        private void MyGridPanel_Loaded(object sender, RoutedEventArgs e)
        {
            ColumnDefinitions.Clear();
            for (int i = 0; i < Children.Count; i++)
            {
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) });
                SetColumn(Children[i], i);
            }
        }
    }
}
