using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using de.BrileTia.UI;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI.Auswertungen
{
    /// <summary>
    /// Where an article is used: its offers, orders, purchase orders and supplier requests.
    /// A double click opens the record.
    /// </summary>
    class Artikelverwendung : MahApps.Metro.Controls.MetroWindow, IWindowCommandReceiver<Artikel>, IWindowCommandReceiver<ArtikelBase>, IWindowCommandReceiver<GoToMappableObjectIDBox<ArtikelBase>>
    {
        private readonly ArtikelverwendungViewModel vModel = new ArtikelverwendungViewModel();

        public Artikelverwendung()
        {
            Title = AppEx.AppFindString("articleUsage");
            Width = 900;
            Height = 600;
            DataContext = vModel;

            var top = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(5) };
            top.Children.Add(new Button { Content = AppEx.AppFindString("item") + "...", Command = vModel.SelectCommand });
            var name = new TextBlock { Margin = new Thickness(10, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center };
            name.SetBinding(TextBlock.TextProperty, new Binding(nameof(ArtikelverwendungViewModel.SelectedItem) + "." + nameof(Artikel.Bezeichnung)));
            top.Children.Add(name);

            var tabs = new TabControl();
            tabs.Items.Add(Tab("offers", nameof(ArtikelverwendungViewModel.Angebot)));
            tabs.Items.Add(Tab("assignments", nameof(ArtikelverwendungViewModel.Auftrag)));
            tabs.Items.Add(Tab("orders", nameof(ArtikelverwendungViewModel.Bestellungen)));
            tabs.Items.Add(Tab("supplierRequests", nameof(ArtikelverwendungViewModel.Lieferantenanfrage)));

            var root = new DockPanel();
            DockPanel.SetDock(top, Dock.Top);
            root.Children.Add(top);
            root.Children.Add(tabs);
            Content = root;
        }

        private static TabItem Tab(string key, string listPath)
        {
            var view = new GridView();
            view.Columns.Add(new GridViewColumn { Header = AppEx.AppFindString("number"), DisplayMemberBinding = new Binding("BaseItem.ID") });
            view.Columns.Add(new GridViewColumn { Header = AppEx.AppFindString("name"), DisplayMemberBinding = new Binding("Person.Name") });
            var list = new ListView { View = view };
            list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(listPath + ".Items"));
            // The list's own open command is bound to Tag, since each list has another type.
            list.SetBinding(FrameworkElement.TagProperty, new Binding(listPath + ".OpenCommand"));
            list.MouseDoubleClick += (s, e) =>
            {
                if (list.Tag is ICommand open && open.CanExecute(list.SelectedItem))
                    open.Execute(list.SelectedItem);
            };
            return new TabItem { Header = AppEx.AppFindString(key), Content = list };
        }

        public bool Handle(Artikel data)
        {
            vModel.SelectedItem = data;
            return true;
        }

        public bool Handle(ArtikelBase data)
        {
            vModel.SetSelectedItemFromID(data.ID);
            return true;
        }

        public bool Handle(GoToMappableObjectIDBox<ArtikelBase> data)
        {
            vModel.SetSelectedItemFromID(data.ID);
            return true;
        }
    }
}
