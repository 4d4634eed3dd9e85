/*
 * Connects the order editor to its generic create/edit base class: it builds new orders, extends
 * the search query, and refreshes the position list as orders load. It also exposes the commands
 * bound by the view. A new order is created only with the createOrder permission and a supplier
 * picked in a dialog. Positionen is cleared in PreLoad and rebuilt for the loaded order in
 * PostLoad, raising PropertyChanged each time. Every command is created on its first get and then
 * cached, wiring the Execute and CanExecute methods from the other parts of the class.
 */
using System;
using System.Collections.Generic;
using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.GUI.ViewModel;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    using Objects;
    using ViewModel;
    using Permissions;
    using UI;
    using UI.Dialogs;
    using Printing.Controls;
    using Printing.PrintObjects;
    using Data.SQL.Builder;
    using Metro.Dialogs;
    using System.Windows.Input;
    using MahApps.Metro.Controls;
    using System.Windows;
    using MySqlConnector;
    using Data;
    using Core;

    internal partial class BestellungErstellenBearbeitenViewModel : ErstellenBearbeitenTextBausteineViewModelBase<Bestellung, TextbausteinInBestellung>
    {
        #region ctor

        public BestellungErstellenBearbeitenViewModel() { }

        #endregion

        #region IEdit

        /// <summary>
        /// Null means no new order: the user lacks the createOrder permission or cancelled the
        /// supplier choice.
        /// </summary>
        protected override Bestellung GetNewEmptyItem()
        {
            if (!PermissionManager.Current.UserHasPermission(typeof(BestellungErstellenBearbeiten), "createOrder"))
                return null;

            LieferantAuswahl la = new LieferantAuswahl();

            if (!la.ShowDialog().GetValueOrDefault())
                return null;

            Bestellung item = new Bestellung()
            {
                Datum = DateTime.Now,
                LieferantID = la.SelectedItem.ID,
                LieferantName = la.SelectedItem.Name,
            };

            // Address fields are copied only when the supplier has a default address; otherwise
            // the order starts with supplier ID and name alone.
            PersonenAdresse adr = PersonenenAdresseHelper.GetStandartAdresse<Lieferant>(la.SelectedItem.ID);
            if (adr == null)
                return item;

            adr.CopyAdresseTo(item);
            return item;
        }

        /// <summary>
        /// Adds the supplier name through a join and the Auftrag's AngebotAuftragNummer through a
        /// left join, so orders without a linked Auftrag are still found, with an empty number.
        /// </summary>
        protected override SelectBuilder GetSearchItemcommand(string str)
        {
            var select = base.GetSearchItemcommand(str);
            select.AddLieferantSelectAndJoin<Bestellung>("LieferantID", nameof(Bestellung.LieferantName));

            select.Fields = new FieldCollection()
            {
                select.Fields,
                Field.FromMappableObject<Auftrag, Bestellung>(nameof(Bestellung.AngebotAuftragNummer), nameof(Bestellung.AngebotAuftragNummer))
            };

            select.From = new JoinBuilder()
            {
                Left = select.From,
                Join = Join.Left,
                Right = TableName.FromMappableObject<Auftrag>(),
                On = FieldComparer.FromMappableRelation<Bestellung, Auftrag>()
            };

            return select;
        }

        protected override void PostLoad(Bestellung item)
        {
            base.PostLoad(item);
            // Builds the position list for the order that has just loaded.
            Positionen = new BestellungPositionListEditViewModel(item);
        }

        protected override void PreLoad()
        {
            base.PreLoad();
            // Cleared before loading so commands that require Positionen (such as creating an
            // incoming invoice) are disabled until PostLoad sets the new list.
            Positionen = null;
        }
        /// <summary>
        /// Opens the order picker with the search text already filled in; returns the chosen
        /// order's ID, or null if the dialog is cancelled.
        /// </summary>
        protected override long? SelectItemInAuswahlDialog(string searchText)
        {
            BestellungAuswahl ba = new BestellungAuswahl();
            ba.AuswahlInfos.ViewModel.SearchText = searchText;

            if (!ba.ShowDialog().GetValueOrDefault())
                return null;

            return ba.SelectedItem.ID;
        }

        /// <summary>
        /// The command parameter is the print flag set; CanPrint rejects a null parameter.
        /// </summary>
        private RelayICommand<PrintFlags?> _PrintCommand;
        public ICommand PrintCommand
        {
            get
            {
                if (_PrintCommand == null)
                    _PrintCommand = new RelayICommand<PrintFlags?>(CanPrint, Print);

                return _PrintCommand;
            }
        }


        private RelayICommand _OpenAssignmentCommand;
        public ICommand OpenAssignmentCommand
        {
            get
            {
                if (_OpenAssignmentCommand == null)
                    _OpenAssignmentCommand = new RelayICommand(CanExecuteOpenAssignment, ExecuteOpenAssignment);
                return _OpenAssignmentCommand;
            }
        }

        private RelayICommand _ShowIncomingInvoicesCommand;
        public ICommand ShowIncomingInvoicesCommand
        {
            get
            {
                if (_ShowIncomingInvoicesCommand == null)
                    _ShowIncomingInvoicesCommand = new RelayICommand(CanExecuteShowIncomingInvoices, ExecuteShowIncomingInvoices);
                return _ShowIncomingInvoicesCommand;
            }
        }

        private RelayICommand _CreateIncomingInvoiceCommand;
        public ICommand CreateIncomingInvoiceCommand
        {
            get
            {
                if (_CreateIncomingInvoiceCommand == null)
                    _CreateIncomingInvoiceCommand = new RelayICommand(CanExecuteCreateIncomingInvoice, ExecuteCreateIncomingInvoice);
                return _CreateIncomingInvoiceCommand;
            }
        }

        /// <summary>
        /// Built with the execute handler alone; its parameter is the position whose confirmation
        /// date is edited.
        /// </summary>
        private RelayICommand<BestellungPosition> _ChangeOrderConfirmationDateCommand;
        public ICommand ChangeOrderConfirmationDateCommand
        {
            get
            {
                if (_ChangeOrderConfirmationDateCommand == null)
                    _ChangeOrderConfirmationDateCommand = new RelayICommand<BestellungPosition>(ChangeOrderConfirmationDate);
                return _ChangeOrderConfirmationDateCommand;
            }
        }

        private RelayICommand _ChangeSupplierCommand;
        public ICommand ChangeSupplierCommand
        {
            get
            {
                if (_ChangeSupplierCommand == null)
                    _ChangeSupplierCommand = new RelayICommand(CanExecuteChangeSupplier, ExecuteChangeSupplier);
                return _ChangeSupplierCommand;
            }
        }

        private RelayICommand _RefreshOrderCommand;
        public ICommand RefreshOrderCommand
        {
            get
            {
                if (_RefreshOrderCommand == null)
                    _RefreshOrderCommand = new RelayICommand(CanExecuteRefreshOrder, ExecuteRefreshOrder);
                return _RefreshOrderCommand;
            }
        }


        private BestellungPositionListEditViewModel _Positionen;
        public BestellungPositionListEditViewModel Positionen
        {
            get
            {
                return _Positionen;
            }
            set
            {
                _Positionen = value;
                RaisePropertyChanged(nameof(Positionen));
            }
        }

        /// <summary>
        /// The delegates read Item whenever they run, so the command follows whichever order is
        /// currently loaded.
        /// </summary>
        private TakeAdresseFromLieferantCommand _TakeAdressFromLiferant;
        public ICommand TakeAdressFromLiferant
        {
            get
            {
                if (_TakeAdressFromLiferant == null)
                    _TakeAdressFromLiferant = new TakeAdresseFromLieferantCommand(o => Item != null, () => Item.LieferantID, () => Item);

                return _TakeAdressFromLiferant;
            }
        }

        #endregion

        #region IGetCommands

        /// <summary>
        /// Adds the confirmation-date update, built for an empty position and a null date, to the
        /// base class's list of named queries.
        /// </summary>
        public override IEnumerable<KeyValuePair<string, IQueryBuilder>> GetCommandsForTesting()
        {
            return base.GetCommandsForTesting()
                .Add(nameof(GetChangeOrderConfirmationDateUpdateBuilder), GetChangeOrderConfirmationDateUpdateBuilder(new BestellungPosition(), null));
        }

        #endregion
    }
}
