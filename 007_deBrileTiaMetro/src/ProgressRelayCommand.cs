/*
 * Commands that run their work inside a progress dialog. ProgressRelayCommandBase seals Execute so
 * that every run goes through ProgressDialog.Show, which receives Prepare to copy the settings
 * onto the dialog and the ExecuteLogic call that gets the dialog and a dispatcher.
 * ProgressRelayCommand<T> supplies ExecuteLogic and CanExecute from delegates, and the non-generic
 * class only fixes the parameter type to object. Settings come from the instance passed in or,
 * when that is null, from the shared GlobalDefaults.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using de.BrileTia.Core;
using de.BrileTia.Core.UI;

namespace de.BrileTia.Metro
{
	/// <summary>
	/// Each constructor forwards unchanged to the matching generic constructor, so the defaults and
	/// the null check are the same.
	/// </summary>
	public class ProgressRelayCommand : ProgressRelayCommand<object>
	{

		public ProgressRelayCommand(Predicate<object> canExecute, Action<object, Dialogs.ProgressDialog, Dispatcher> execute) : base(canExecute, execute)
		{ }

		public ProgressRelayCommand(bool catchErrors, Predicate<object> canExecute, Action<object, Dialogs.ProgressDialog, Dispatcher> execute) : base(catchErrors, canExecute, execute)
		{ }

		public ProgressRelayCommand(bool catchErrors, Action<object, Dialogs.ProgressDialog, Dispatcher> execute) : base(catchErrors, execute)
		{ }

		public ProgressRelayCommand(Action<object, Dialogs.ProgressDialog, Dispatcher> execute) : base(execute)
		{ }
		public ProgressRelayCommand(ProgressRelayCommandDefaults defaultSettings, bool catchErrors, Action<object, Dialogs.ProgressDialog, Dispatcher> execute) : base(defaultSettings, catchErrors, execute)
		{ }

		public ProgressRelayCommand(ProgressRelayCommandDefaults defaultSettings, Action<object, Dialogs.ProgressDialog, Dispatcher> execute) : base(defaultSettings, execute)
		{ }

		public ProgressRelayCommand(ProgressRelayCommandDefaults defaultSettings, Predicate<object> canExecute, Action<object, Dialogs.ProgressDialog, Dispatcher> execute) : base(defaultSettings, canExecute, execute)
		{ }

		public ProgressRelayCommand(ProgressRelayCommandDefaults defaultSettings, bool catchErrors, Predicate<object> canExecute, Action<object, Dialogs.ProgressDialog, Dispatcher> execute) : base(defaultSettings, catchErrors, canExecute, execute)
		{ }
	}

	public abstract class ProgressRelayCommandBase<T> : CommandBase<T>
	{
		public ProgressRelayCommandBase(ProgressRelayCommandDefaults defaultSettings, bool catchErrors)
		{
			// GlobalDefaults is resolved here, so assigning a new GlobalDefaults later does not
			// affect existing commands, while changing properties of the shared instance does.
			this.DefaultSettings = defaultSettings ?? ProgressRelayCommandDefaults.GlobalDefaults;
			this.CatchErrors = catchErrors;
		}

		/// <summary>
		/// Settable and read on each Execute, so a change applies from the next run on.
		/// </summary>
		public bool CatchErrors { get; set; }

		public ProgressRelayCommandDefaults DefaultSettings { get; }

		public sealed override void Execute(T parameter)
		{
			// The parameter is captured in the lambda, so the work runs with the value passed to
			// this particular call.
			Dialogs.ProgressDialog.Show(Prepare, (dlg, dispatcher) => ExecuteLogic(parameter, dlg, dispatcher), this.CatchErrors);
		}

		/// <summary>
		/// Override to adjust the dialog for each run; calling the base first keeps the default
		/// values for the fields that are not changed.
		/// </summary>
		protected virtual void Prepare(Dialogs.ProgressDialog dlg)
		{
			dlg.CanCancel = this.DefaultSettings.CanCancel;
			dlg.IsIndeterminate = this.DefaultSettings.IsIndeterminate;
			dlg.Max = this.DefaultSettings.Max;
			dlg.Message = this.DefaultSettings.Message;
			dlg.Min = this.DefaultSettings.Min;
			dlg.Value = this.DefaultSettings.Value;
			dlg.Title = this.DefaultSettings.Title;
		}

		protected abstract void ExecuteLogic(T parameter, Dialogs.ProgressDialog dlg, Dispatcher dispatcher);
	}

	public class ProgressRelayCommandDefaults
	{

		/// <summary>
		/// Default value is <see langword="true"/>
		/// </summary>
		public bool IsIndeterminate { get; set; } = true;

		/// <summary>
		/// Numeric values start at 0, strings at null and CanCancel at false; only IsIndeterminate
		/// starts as true.
		/// </summary>
		public long Max { get; set; }

		public string Message { get; set; }

		public long Min { get; set; }

		public string Title { get; set; }

		public long Value { get; set; }

		public bool CanCancel { get; set; }


		private static ProgressRelayCommandDefaults _GlobalDefaults;
		public static ProgressRelayCommandDefaults GlobalDefaults
		{
			get
			{
				// Created on first read; assigning null makes the next read create a fresh
				// instance with default values.
				if (_GlobalDefaults == null)
				{
					_GlobalDefaults = new ProgressRelayCommandDefaults();
				}
				return _GlobalDefaults;
			}
			set
			{
				_GlobalDefaults = value;
			}
		}

	}

	public class ProgressRelayCommand<T> : ProgressRelayCommandBase<T>
	{
		private readonly Predicate<T> canExecute;
		private readonly Action<T, Dialogs.ProgressDialog, Dispatcher> execute;

		/// <summary>
		/// Overloads without catchErrors pass true, those without a predicate pass null, and those
		/// without settings pass null, which the base replaces with GlobalDefaults.
		/// </summary>
		public ProgressRelayCommand(Predicate<T> canExecute, Action<T, Dialogs.ProgressDialog, Dispatcher> execute) : this(null, true, canExecute, execute)
		{ }
		public ProgressRelayCommand(bool catchErrors, Predicate<T> canExecute, Action<T, Dialogs.ProgressDialog, Dispatcher> execute) : this(null, catchErrors, canExecute, execute)
		{ }

		public ProgressRelayCommand(bool catchErrors, Action<T, Dialogs.ProgressDialog, Dispatcher> execute) : this(null, catchErrors, null, execute)
		{ }

		public ProgressRelayCommand(Action<T, Dialogs.ProgressDialog, Dispatcher> execute) : this(null, true, null, execute)
		{ }
		public ProgressRelayCommand(ProgressRelayCommandDefaults defaultSettings, bool catchErrors, Action<T, Dialogs.ProgressDialog, Dispatcher> execute) : this(defaultSettings, catchErrors, null, execute)
		{ }

		public ProgressRelayCommand(ProgressRelayCommandDefaults defaultSettings, Action<T, Dialogs.ProgressDialog, Dispatcher> execute) : this(defaultSettings, true, null, execute)
		{ }

		public ProgressRelayCommand(ProgressRelayCommandDefaults defaultSettings, Predicate<T> canExecute, Action<T, Dialogs.ProgressDialog, Dispatcher> execute) : this(defaultSettings, true, canExecute, execute)
		{ }

		public ProgressRelayCommand(ProgressRelayCommandDefaults defaultSettings, bool catchErrors, Predicate<T> canExecute, Action<T, Dialogs.ProgressDialog, Dispatcher> execute) : base(defaultSettings, catchErrors)
		{
			// Only execute is required; a null canExecute is allowed and makes CanExecute return
			// true for every parameter.
			if (execute == null)
			{
				throw new ArgumentNullException(nameof(execute));
			}

			this.canExecute = canExecute;
			this.execute = execute;
		}

		public override bool CanExecute(T parameter)
		{
			return canExecute == null || canExecute(parameter);
		}


		protected override void ExecuteLogic(T parameter, Dialogs.ProgressDialog dlg, Dispatcher dispatcher)
		{
			this.execute.Invoke(parameter, dlg, dispatcher);
		}
	}
}
