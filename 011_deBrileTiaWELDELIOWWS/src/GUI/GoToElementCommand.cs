/*
 * Commands that hand a navigation target to the window of type TWindow through
 * SendCommandToWindow. The two-type base accepts a base object, a boxed int or long ID wrapped
 * into a GoToMappableObjectIDBox, or such a box directly. The three-type class adds the derived
 * object type. The article variant also takes a position and substitutes its article ID. Each
 * concrete command here exposes one shared static Instance.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.UI;
using System;
using System.Windows;


namespace de.BrileTia.WELDELIO.WWS.GUI
{
	class GoToCommandBase<TWindow, TObject, TObjectBase> : GoToCommandBase<TWindow, TObjectBase> where TWindow : Window, IWindowCommandReceiver<TObject>, IWindowCommandReceiver<TObjectBase>, IWindowCommandReceiver<GoToMappableObjectIDBox<TObjectBase>> where TObject : TObjectBase where TObjectBase : Objects.MappableObjectID
	{
		public override bool CanExecute(object parameter)
		{
			return parameter is TObject || base.CanExecute(parameter);
		}

		public override void Execute(object parameter)
		{
			TObject casted = parameter as TObject;
			if (casted != null)
			{
				AppEx.CurrentAppEx.SendCommandToWindow<TWindow, TObject>(casted);
			}
			// A TObject is also a TObjectBase, so after the derived send the base sends the same
			// object again through the base receiver interface.
			base.Execute(parameter);
		}
	}

	class GoToCommandBase<TWindow, TObjectBase> : CommandBase where TWindow : Window, IWindowCommandReceiver<TObjectBase>, IWindowCommandReceiver<GoToMappableObjectIDBox<TObjectBase>> where TObjectBase : Objects.MappableObjectID
	{
		public override bool CanExecute(object parameter)
		{
			return parameter is TObjectBase || parameter is long || parameter is int || parameter is GoToMappableObjectIDBox<TObjectBase>;
		}

		public override void Execute(object parameter)
		{
			if (parameter is TObjectBase)
			{
				AppEx.CurrentAppEx.SendCommandToWindow<TWindow, TObjectBase>((TObjectBase)parameter);
			}

			if (parameter is long || parameter is int)
			{
				// Convert.ToInt64 accepts either boxed type; for example, a boxed int 42 becomes
				// 42L, and the cast then wraps it in a box for the window.
				long id = Convert.ToInt64(parameter);
				AppEx.CurrentAppEx.SendCommandToWindow<TWindow, GoToMappableObjectIDBox<TObjectBase>>((GoToMappableObjectIDBox<TObjectBase>)id);
			}

			if (parameter is GoToMappableObjectIDBox<TObjectBase>)
			{
				GoToMappableObjectIDBox<TObjectBase> toObject = (GoToMappableObjectIDBox<TObjectBase>)parameter;
				AppEx.CurrentAppEx.SendCommandToWindow<TWindow, GoToMappableObjectIDBox<TObjectBase>>(toObject);
			}
		}
	}

	class GoToArtikelCommand : GoToArtikelCommandBase<ArtikelErstellenBearbeiten>
	{
		public static readonly GoToArtikelCommand Instance = new GoToArtikelCommand();
	}

	abstract class GoToArtikelCommandBase<TWindow> : GoToCommandBase<TWindow, Objects.Artikel, Objects.ArtikelBase> where TWindow : Window, IWindowCommandReceiver<Objects.Artikel>, IWindowCommandReceiver<Objects.ArtikelBase>, IWindowCommandReceiver<GoToMappableObjectIDBox<Objects.ArtikelBase>>
	{
		public override bool CanExecute(object parameter)
		{
			return base.CanExecute(parameter) || parameter is Objects.ArtikelPositionBase;
		}

		public override void Execute(object parameter)
		{
			if (parameter is Objects.ArtikelPositionBase)
			{
				Objects.ArtikelPositionBase artikelPositionBase = parameter as Objects.ArtikelPositionBase;
				// The position's article ID replaces the parameter, so the base navigates to the
				// article rather than to the position.
				parameter = artikelPositionBase.ArtikelID;
			}
			base.Execute(parameter);
		}
	}

	class GoToArtikelVerwendungCommand : GoToArtikelCommandBase<Auswertungen.Artikelverwendung>
	{
		public static readonly GoToArtikelVerwendungCommand Instance = new GoToArtikelVerwendungCommand();
	}
}
