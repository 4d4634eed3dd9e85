using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using de.BrileTia.UI;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI.Auswertungen.Filter
{
    /// <summary>
    /// Plain filter rows; each binds to the filter properties of the list view model in its
    /// DataContext.
    /// </summary>
    abstract class FilterPanel : WrapPanel
    {
        protected void AddLabel(string key) => Children.Add(new TextBlock { Text = AppEx.AppFindString(key) + ":", Margin = new Thickness(10, 3, 3, 3), VerticalAlignment = VerticalAlignment.Center });

        protected void AddSelect(string key, string textPath, string selectCommand, string clearCommand)
        {
            AddLabel(key);
            var text = new TextBlock { MinWidth = 120, Margin = new Thickness(3), VerticalAlignment = VerticalAlignment.Center };
            text.SetBinding(TextBlock.TextProperty, new Binding(textPath));
            Children.Add(text);
            Children.Add(Button("...", selectCommand));
            Children.Add(Button("X", clearCommand));
        }

        private static Button Button(string text, string command)
        {
            var b = new Button { Content = text, Margin = new Thickness(3) };
            b.SetBinding(System.Windows.Controls.Button.CommandProperty, new Binding(command));
            return b;
        }

        protected void AddText(string key, string path)
        {
            AddLabel(key);
            var t = new TextBox { MinWidth = 60, Margin = new Thickness(3) };
            t.SetBinding(TextBox.TextProperty, new Binding(path) { TargetNullValue = string.Empty });
            Children.Add(t);
        }

        protected void AddCheck(string key, string path, bool threeState = false)
        {
            var c = new CheckBox { Content = AppEx.AppFindString(key), IsThreeState = threeState, Margin = new Thickness(10, 3, 3, 3), VerticalAlignment = VerticalAlignment.Center };
            c.SetBinding(CheckBox.IsCheckedProperty, new Binding(path));
            Children.Add(c);
        }

        protected void AddRange(string key, string path)
        {
            AddLabel(key);
            foreach (var side in new[] { nameof(DateRange.StartDate), nameof(DateRange.EndDate) })
            {
                var d = new DatePicker { Margin = new Thickness(3) };
                d.SetBinding(DatePicker.SelectedDateProperty, new Binding(path + "." + side));
                Children.Add(d);
            }
        }

        /// <summary>
        /// Nullable enum: the empty first entry stands for "any".
        /// </summary>
        protected void AddEnum(string key, string path, Type enumType)
        {
            AddLabel(key);
            var items = new System.Collections.ArrayList { null };
            items.AddRange(Enum.GetValues(enumType));
            var c = new ComboBox { ItemsSource = items, MinWidth = 120, Margin = new Thickness(3) };
            c.SetBinding(ComboBox.SelectedItemProperty, new Binding(path));
            Children.Add(c);
        }

        /// <summary>
        /// MultiSelectEnumFilter: a drop-down of checkable values under the filter's header.
        /// </summary>
        protected void AddMulti(string key, string path)
        {
            AddLabel(key);
            var item = new MenuItem();
            item.SetBinding(HeaderedItemsControl.HeaderProperty, new Binding(path + ".Header"));
            item.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(path + ".Items"));
            item.ItemContainerStyle = new Style(typeof(MenuItem)) { Setters = {
                new Setter(MenuItem.IsCheckableProperty, true), new Setter(MenuItem.StaysOpenOnClickProperty, true),
                new Setter(MenuItem.IsCheckedProperty, new Binding("IsChecked") { Mode = BindingMode.TwoWay }),
                new Setter(HeaderedItemsControl.HeaderProperty, new Binding("Value") { Converter = de.BrileTia.UI.Converter.EnumValueToStringConverter.Instance }) } };
            Children.Add(new Menu { Items = { item }, Margin = new Thickness(3), VerticalAlignment = VerticalAlignment.Center });
        }
    }

    class LagerbestandFilter : FilterPanel
    {
        public LagerbestandFilter()
        {
            AddSelect("item", nameof(LagerbestandViewModel.SelectedArtikel) + "." + nameof(Artikel.Bezeichnung), nameof(LagerbestandViewModel.SelectItemCommand), nameof(LagerbestandViewModel.ClearSelectItemCommand));
            AddText("from", nameof(LagerbestandViewModel.RangeStart));
            AddText("to", nameof(LagerbestandViewModel.RangeEnd));
            AddCheck("notZero", nameof(LagerbestandViewModel.NotZero));
            AddCheck("limit", nameof(LagerbestandViewModel.UseLimit));
        }
    }

    class AuftragsBestandFilter : FilterPanel
    {
        public AuftragsBestandFilter()
        {
            AddSelect("assignment", "FilterAuftrag.AngebotAuftragNummer", "SelectAuftragCommand", "ClearAuftragCommand");
            AddEnum("status", "FilterAuftragStatus", typeof(AuftragStatus));
            AddEnum("statusPosition", "FilterStatus", typeof(AuftragPositonStatus));
            AddCheck("completelyDelivered", "FilterVollstaendingGeliefert", true);
            AddRange("date", "FilterAuftragDatum");
            AddRange("excpectedDateOfDelivery", "FilterLieferdatum");
        }
    }

    class OffeneGuetepruefungenFilter : FilterPanel
    {
        public OffeneGuetepruefungenFilter()
        {
            AddRange("checkOn", "CheckOnRange");
            AddRange("checkedOn", "CheckedOnRange");
            AddCheck("justUnchecked", "JustUnchecked");
        }
    }
}
