/*
 * Adds TabControl extensions that select a given tab. SelectTabItemAfterLoad runs the selection at
 * once if the control is loaded, otherwise on its Loaded event.
 */
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.WELDELIO.WWS
{
	#region Class: TabControlHelper

	internal static class TabControlHelper
	{
		#region Methods

		public static void SelectTabItem(this TabControl tabcontrol, TabItem item)
		{
			// IndexOf gives -1 for an item not in the control, which clears the selection.
			int index = tabcontrol.Items.IndexOf(item);
			tabcontrol.SelectedIndex = index;
		}

		public static void SelectTabItemAfterLoad(this TabControl tabcontrol, TabItem item)
		{
			if(tabcontrol.IsLoaded == true)
			{
				tabcontrol.SelectTabItem(item);
			}
			else
			{
				// The handler is never detached, so it selects the item again on every later
				// Loaded event.
				tabcontrol.Loaded += (s, e) =>
				{
					tabcontrol.SelectTabItem(item);
				};
			}
		}

		#endregion
	}

	#endregion
}
