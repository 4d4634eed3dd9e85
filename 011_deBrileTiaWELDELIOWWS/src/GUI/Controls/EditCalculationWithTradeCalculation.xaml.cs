namespace de.BrileTia.WELDELIO.WWS.GUI.Controls
{
    using de.BrileTia.Core;
    using de.BrileTia.Core.UI;
    using de.BrileTia.Data;
    using de.BrileTia.Data.SQL.Builder;
    using de.BrileTia.WELDELIO.WWS;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.WELDELIO.WWS.MappableObjectFiles;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI.Dialogs;
    using MahApps.Metro.Controls;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
    using static de.BrileTia.UI.AppEx;

    /// <summary>
    /// Interaktionslogik für EditCalculationWithTradeCalculation.xaml
    /// </summary>
    internal partial class EditCalculationWithTradeCalculation : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// The full position list lets the sum command find this position's children. Without it,
        /// summing stays disabled.
        /// </summary>
        public static readonly DependencyProperty AllPositionsProperty = DependencyProperty.Register("AllPositions", typeof(IEnumerable<PositionBase>), typeof(EditCalculationWithTradeCalculation));
        /// <summary>
        /// The customer whose VAT code can be copied into the calculation. While it is null, the
        /// take-over command stays disabled.
        /// </summary>
        public static readonly DependencyProperty KundeIDProperty = DependencyProperty.Register("KundeID", typeof(long?), typeof(EditCalculationWithTradeCalculation));
        private RelayICommand _ClearIDCommand;
        private MetroWindow _ContaingWindow;
        private RelayICommand _LoadDefaultZuschlagValuesCommand;
        private LoadMappableObjectFileCommand<Calculation, KalkulationTemplate, KalkulationTemplateValue> _LoadTemplateCommand;
        private MwStSatzListEditViewModel _MwStSaetze;
        private SaveMappableObjectFileCommand<Calculation, KalkulationTemplate, KalkulationTemplateValue> _SaveTemplateCommand;
        private Mengeneinheit _SelectedMengeneinheit;
        private RelayICommand _SelectZuschlagValuesCommand;
        private RelayICommand _SummFromChildItemsCommand;
        private RelayICommand _TakeMwStFromCustomerCommand;

        public EditCalculationWithTradeCalculation()
        {
            this.InitializeComponent();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #region Public Properties

        public IEnumerable<PositionBase> AllPositions
        {
            get => (IEnumerable<PositionBase>)GetValue(AllPositionsProperty);
            set => SetValue(AllPositionsProperty, value);
        }

        public ICommand ClearIDCommand
        {
            get
            {
                if (this._ClearIDCommand == null)
                {
                    // Enabled only while the view model holds a calculation ID. Clearing it leaves
                    // the calculation values as they are.
                    this._ClearIDCommand = new RelayICommand(p => this.VModel != null && this.VModel.KalkulationID.HasValue,
                                                             p =>
                                                             {
                                                                 if (this.VModel != null) this.VModel.KalkulationID = null;
                                                             });
                }

                return this._ClearIDCommand;
            }
        }

        public MetroWindow ContaingWindow
        {
            get
            {
                // A null result is not cached, so the lookup is retried until the control sits
                // inside a MetroWindow.
                if (this._ContaingWindow == null)
                {
                    this._ContaingWindow = Window.GetWindow(this) as MetroWindow;
                }

                return this._ContaingWindow;
            }
        }

        public long? KundeID
        {
            // An unset property yields null here, which the VAT command treats as "no customer".
            get => this.GetValue(KundeIDProperty) as long?;
            set => SetValue(KundeIDProperty, value);
        }

        public ICommand LoadDefaultZuschlagValuesCommand
        {
            get
            {
                if (this._LoadDefaultZuschlagValuesCommand == null)
                {
                    this._LoadDefaultZuschlagValuesCommand = new RelayICommand(p => this.VModel != null,
                                                                          p =>
                                                                          {
                                                                              // Without a configured default company there is
                                                                              // nothing to query, so the user gets an error and no
                                                                              // progress dialog opens.
                                                                              if (!LocalApplicationSettings.Current.SoftwareUsage.StandartFirma.HasValue)
                                                                              {
                                                                                  MetroMessageBox.ShowError(new Exception(CurrentAppEx.FindString("valueXNotSet", CurrentAppEx.FindString("defaultCompany"))));
                                                                                  return;
                                                                              }
                                                                              ProgressDialog.Show((dlg, d) =>
                                                                                 {
                                                                                     dlg.Title = CurrentAppEx.FindString("pleaseWait");
                                                                                     // The company row is inner-joined to its surcharge
                                                                                     // set through ZuschlagID and filtered to the default
                                                                                     // company's ID, so a company without one gives no row.
                                                                                     SelectBuilder qb = new SelectBuilder()
                                                                                     {
                                                                                         Fields = TableName.FromMappableObject<Kalkulationszuschlag>(),
                                                                                         From = JoinBuilder.FromMappableObject<FirmenInfo, Kalkulationszuschlag>(Join.Inner, "ZuschlagID", Operator.Equal, "ID"),
                                                                                         Where = FieldValueComparer.FromMappableObject<FirmenInfo>("ID", Operator.Equal, LocalApplicationSettings.Current.SoftwareUsage.StandartFirma, true)
                                                                                     };
                                                                                     Kalkulationszuschlag kz = ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteMapSingle<Kalkulationszuschlag>(qb);
                                                                                     // If no row is mapped, the current surcharges stay
                                                                                     // untouched. The copy runs through d so the
                                                                                     // calculation is written on the dispatcher's thread.
                                                                                     if (kz != null) d.Invoke(() => this.CopyKalkulationZuschlaege(this.VModel.Kalkulation, kz));
                                                                                 }
                                                                              , true);
                                                                          });
                }

                return this._LoadDefaultZuschlagValuesCommand;
            }
        }

        public ICommand LoadTemplateCommand
        {
            get
            {
                if (this._LoadTemplateCommand == null)
                {
                    this._LoadTemplateCommand = new LoadMappableObjectFileCommand<Calculation, KalkulationTemplate, KalkulationTemplateValue>(AppFindString("calculationTemplateFileDialogFilter"));
                }

                return this._LoadTemplateCommand;
            }
        }

        public MwStSatzListEditViewModel MwStSaetze
        {
            get
            {
                // Created once on first use, so the ItemAddedEvent handler is attached only once.
                if (this._MwStSaetze == null)
                {
                    this._MwStSaetze = new MwStSatzListEditViewModel();
                    // Adds an entry to the list for creating a new rate. Rates created through it
                    // reach MwStSaetze_ItemAddedEvent. The rate chosen in the list becomes the
                    // calculation's rate.
                    this._MwStSaetze.AddCreateNewEntryEntry();
                    this._MwStSaetze.ItemAddedEvent += MwStSaetze_ItemAddedEvent;
                    this._MwStSaetze.SelectedItemChangedEvent += (sender, mwSt) => { if (this.VModel != null) this.VModel.Kalkulation.MwSt = mwSt; };
                }

                return this._MwStSaetze;
            }
        }

        public ICommand SaveTemplateCommand
        {
            get
            {
                if (this._SaveTemplateCommand == null)
                {
                    this._SaveTemplateCommand = new SaveMappableObjectFileCommand<Calculation, KalkulationTemplate, KalkulationTemplateValue>(AppFindString("calculationTemplateFileDialogFilter"));
                }

                return this._SaveTemplateCommand;
            }
        }

        public Mengeneinheit SelectedMengeneinheit
        {
            get => this._SelectedMengeneinheit;
            set
            {
                this._SelectedMengeneinheit = value;
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SelectedMengeneinheit"));
                // A cleared selection writes null into the calculation's unit name.
                this.VModel.Kalkulation.MengeneinheitBezeichnung = value?.Bezeichnung;
            }
        }

        public ICommand SelectZuschlagValuesCommand
        {
            get
            {
                if (this._SelectZuschlagValuesCommand == null)
                {
                    this._SelectZuschlagValuesCommand = new RelayICommand(p => this.VModel != null,
                                                                          p =>
                                                                          {
                                                                              KalkulationszuschlagAuswahl auswahl = new KalkulationszuschlagAuswahl(this.VModel.Kalkulation);
                                                                              var result = auswahl.ShowDialog();
                                                                              // ShowDialog returns null or false on cancel or
                                                                              // close. Only an explicit true copies the chosen
                                                                              // surcharges.
                                                                              if (result == true)
                                                                              {
                                                                                  this.CopyKalkulationZuschlaege(this.VModel.Kalkulation, auswahl.SelectedItem);
                                                                              }
                                                                          });
                }

                return this._SelectZuschlagValuesCommand;
            }
        }

        public ICommand SummFromChildItemsCommand
        {
            get
            {
                if (this._SummFromChildItemsCommand == null)
                {
                    // Needs both the position list and a DataContext that is a PositionBase,
                    // because children are looked up relative to that position.
                    this._SummFromChildItemsCommand = new RelayICommand(p => this.AllPositions != null && this.VModelAsPositionBase != null,
                                                                          p =>
                                                                          {
                                                                              // Called before the loop so the Add calls build on a
                                                                              // cleared calculation. With no children the
                                                                              // calculation stays cleared.
                                                                              this.VModel.Kalkulation.ClearForAdd();
                                                                              foreach (PositionBase child in this.AllPositions.GetChildPositions<PositionBase>(this.VModelAsPositionBase))
                                                                              {
                                                                                  // Children without a trade calculation are skipped
                                                                                  // and add nothing to the sum.
                                                                                  if (child is IHaveCalculationWithTradeCalculation withCalc) this.VModel.Kalkulation.Add(withCalc.Kalkulation);
                                                                              }
                                                                          });
                }

                return this._SummFromChildItemsCommand;
            }
        }

        public ICommand TakeMwStFromCustomerCommand
        {
            get
            {
                if (this._TakeMwStFromCustomerCommand == null)
                {
                    // Enabled only while a customer ID is set.
                    this._TakeMwStFromCustomerCommand = new RelayICommand(p => this.KundeID.HasValue,
                                                                          p =>
                                                                          {
                                                                              ProgressDialog.Show((dlg, d) =>
                                                                                 {
                                                                                     dlg.Title = CurrentAppEx.FindString("pleaseWait");
                                                                                     SelectBuilder qb = new SelectBuilder()
                                                                                     {
                                                                                         Fields = Field.FromMappableObject<Kunde>("MwStKuerzel", true),
                                                                                         From = TableName.FromMappableObject<Kunde>(),
                                                                                         Where = FieldValueComparer.FromMappableObject<Kunde>("ID", Operator.Equal, d.Invoke(() => this.KundeID), true)
                                                                                     };
                                                                                     // Overwrites any VAT code chosen earlier with the
                                                                                     // customer's stored code.
                                                                                     this.VModel.Kalkulation.MwStKuerzel = ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteScalar<string>(qb);
                                                                                 }
                                                                              , true);
                                                                          });
                }

                return this._TakeMwStFromCustomerCommand;
            }
        }

        #endregion Public Properties

        #region Private Properties

        /// <summary>
        /// DataContext has thread affinity, so a caller off the UI thread, such as the progress
        /// dialog work, reads it through Dispatcher.Invoke.
        /// </summary>
        private IHaveCalculationWithTradeCalculation VModel => this.Dispatcher.CheckAccess() == false ? this.Dispatcher.Invoke(() => this.DataContext as IHaveCalculationWithTradeCalculation) : this.DataContext as IHaveCalculationWithTradeCalculation;
        private PositionBase VModelAsPositionBase => this.Dispatcher.CheckAccess() == false ? this.Dispatcher.Invoke(() => this.DataContext as PositionBase) : this.DataContext as PositionBase;

        #endregion Private Properties

        #region Private Methods

        /// <summary>
        /// Copies all six surcharges and overwrites the wage row's value with the hourly labour
        /// cost. The other rows keep their values.
        /// </summary>
        private void CopyKalkulationZuschlaege(CalculationWithTradeCalculation target, IKalkulationszuschlag source)
        {
            target.CalcRowMaterial.Zuschlag = source.ZuschalgMaterial;
            target.CalcRowFremdleistung.Zuschlag = source.ZuschalgFremdleistungen;
            target.CalcRowBezugskosten.Zuschlag = source.ZuschalgBezugskosten;
            target.CalcRowVerpackungskosten.Zuschlag = source.ZuschalgVerpackung;
            target.CalcRowSonstigekosten.Zuschlag = source.ZuschalgSontigeKosten;
            target.CalcRowLohnkosten.Zuschlag = source.ZuschalgLohn;
            target.CalcRowLohnkosten.Value = (Money?)source.KostenArbeitsstunde;
        }

        /// <summary>
        /// A rate just created through the list's create entry becomes the calculation's VAT code
        /// right away.
        /// </summary>
        private void MwStSaetze_ItemAddedEvent(object sender, MwStSatz e)
        {
            this.VModel.Kalkulation.MwStKuerzel = e.Kuerzel;
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // ?? binds tighter than ?:, so a DataContext that is not a PositionBase gives false
            // and the button stays visible. Only sub-positions hide it.
            this.sumFromChildItemsButton.Visibility = this.VModelAsPositionBase?.IsUnterposition ?? false ? Visibility.Collapsed : Visibility.Visible;
            // "Items" resolves against the combo box's own DataContext, which is set to MwStSaetze
            // below, not against the position.
            this.mwstComboBox.SetBinding(ItemsControl.ItemsSourceProperty, "Items");
            // The box selects in the rates list, so its "<Neu anlegen>" entry starts the add and
            // a cancelled add selects the rate before it again. Source pins the current
            // calculation object, so these bindings must be rebuilt on every DataContext change.
            // Otherwise they would keep editing the previous calculation.
            this.mwstComboBox.SetBinding(Selector.SelectedItemProperty, new Binding("SelectedItem") { Source = this.MwStSaetze });
            this.mwstComboBox.SetBinding(Selector.SelectedValueProperty, new Binding("MwStKuerzel") { Source = this.VModel?.Kalkulation });
            this.mwstComboBox.DataContext = this.MwStSaetze;
        }

        #endregion Private Methods
    }
}
