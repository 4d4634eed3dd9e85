using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using MahApps.Metro.Controls;

namespace de.BrileTia.Metro.Dialogs
{
	/// <summary>
	/// Window listing the public properties of an object with their values.
	/// </summary>
	public static class QuickView
	{
		/// <summary>
		/// Does nothing for null.
		/// </summary>
		public static void Show(Object item)
		{
			if (item == null)
			{
				return;
			}
			var values = item.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
							 .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
							 .Select(p => new KeyValuePair<String, Object>(p.Name, GetValue(p, item)))
							 .ToList();
			var view = new GridView();
			view.Columns.Add(new GridViewColumn { Header = "Name", DisplayMemberBinding = new Binding("Key") });
			view.Columns.Add(new GridViewColumn { Header = "Wert", DisplayMemberBinding = new Binding("Value") });
			new MetroWindow
			{
				Title = item.ToString(),
				Width = 500,
				Height = 600,
				WindowStartupLocation = WindowStartupLocation.CenterOwner,
				Owner = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive),
				Content = new ListView { ItemsSource = values, View = view }
			}.Show();
		}

		private static Object GetValue(PropertyInfo property, Object item)
		{
			try
			{
				return property.GetValue(item);
			}
			catch (Exception ex)
			{
				// A property that throws shows its error instead of a value.
				return (ex.InnerException ?? ex).Message;
			}
		}
	}
}
