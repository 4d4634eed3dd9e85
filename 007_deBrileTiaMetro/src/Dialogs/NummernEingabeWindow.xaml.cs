/*
 * Wraps a numeric input control for entering one optional number. Minimum and Maximum are set only
 * when given; otherwise the control keeps its own limits. The OK button is re-evaluated on every
 * value change and depends on whether an empty value is allowed.
 */
using System;
using System.Windows;
using MahApps.Metro.Controls;

namespace de.BrileTia.Metro.Dialogs
{
	/// <summary>
	/// Interaktionslogik für NummernEingabe.xaml
	/// </summary>
	internal partial class NummernEingabeWindow
	{
		private readonly Boolean numberCanBeNull;

		public NummernEingabeWindow(String title, Double? min, Double? max, Double? value, Boolean canBeNull, NumericInput mode, 
									WindowStartupLocation startupLocation, Boolean saveWindowStates)
			: base(new UI.Dialogs.DialogSettings(title, false, saveWindowStates, startupLocation))
		{
			this.InitializeComponent();
			this.numberCanBeNull = canBeNull;
			if (min.HasValue)
				this.number.Minimum = min.Value;
			if (max.HasValue)
				this.number.Maximum = max.Value;
			this.number.NumericInputMode = mode;
			this.number.Value = value;
		}

		public Double? Number
		{
			get
			{
				return this.number.Value;
			}
			set
			{
				this.number.Value = value;
			}
		}
		
		private void Cancel_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}

		private void Number_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double?> e)
		{
			// This reduces to numberCanBeNull || number.Value.HasValue. With canBeNull false and
			// the field cleared, OK becomes disabled.
			ok.IsEnabled = this.numberCanBeNull || (!this.numberCanBeNull && number.Value.HasValue);
		}

		private void Ok_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}
	}
}
