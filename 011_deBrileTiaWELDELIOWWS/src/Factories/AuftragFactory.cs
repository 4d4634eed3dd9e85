using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.GUI;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.UI;
using de.BrileTia.UI.Dialogs;
using System;
using System.Linq;

namespace de.BrileTia.WELDELIO.WWS.Factories
{
    /// <summary>
    /// Contains <see cref="Auftrag"/> creation rules. Use this static class to instantiate <see cref="Auftrag"/> objects that
    /// conform to the applications rules, at runtime.
    /// </summary>
    internal static class AuftragFactory
    {
        #region Public methods

        /// <summary>
        /// Creates an empty object that derrives from <see cref="AuftragBase"/> with the current date, the default values and the create info set.
        /// </summary>
        /// <typeparam name="T">
        /// A class derived from <see cref="AuftragBase"/>.
        /// </typeparam>
        public static T CreateEmpty<T>() where T : AuftragBase, new()
        {
            // Datum is set in the initializer, so SetDefaultValues and SetCreateInfo run after it
            // and can read or overwrite it.
            T newOrder = new T()
            {
                Datum = DateTime.Now,
            };
            // Defaults are applied before the create info, so the create info is the last thing
            // written to the new object.
            newOrder.SetDefaultValues();
            newOrder.SetCreateInfo();
            return newOrder;
        }

        /// <summary>
        /// Creates and inserts a (new) <see cref="Auftrag"/>. If <paramref name="angebot"/> is not null, an existing <see cref="Auftrag"/>
        /// with the given <see cref="AuftragBase.AngebotID"/> is returned instead, if there is one. If <paramref name="angebot"/> is null a <see cref="Auftrag"/> is created.
        /// </summary>
        /// <param name="commandExecutor">
        /// Any <see cref="ICommandExecutor"/>.
        /// </param>
        /// <param name="progress">
        /// The progress for any dialogs.
        /// </param>
        /// <param name="angebot">
        /// Passing null is possible.
        /// </param>
        /// <param name="overrideAuftragErhaltenTo">
        /// Specifies if <see cref="IAngebotAuftragPosition.AuftragErhalten"/> should be updated after creation.
        /// </param>
        public static Auftrag CreateOrUpdateAuftragFromAngebot(ICommandExecutor commandExecutor, IProgress progress, AngebotBase angebot, AuftragErhaltenOverride overrideAuftragErhaltenTo)
        {
            // The message is set before the lookup so the user sees progress while the query runs;
            // the final step clears it again.
            SetProgressMessageSearchingForExistingElement(progress, "assignment");

            // Only a quote can be matched to an existing order; without one the lookup is skipped
            // and a new order is always created.
            Auftrag auftrag = angebot != null ? GetMappableObjectWhereFieldEquals<Auftrag>(commandExecutor, "AngebotID", angebot.ID) : null;
            if (auftrag == null)
            {
                // A new order is inserted only when no order with this AngebotID exists, so a
                // repeated call on the same quote returns the first order instead of a duplicate.
                auftrag = CreateAndInsertAuftrag<Auftrag>(commandExecutor, progress, angebot);
            }

            #region Change 'AuftragErhalten' state on childrens that have 'Angebot.ID' as 'AngebotID' from the initial creation

            if (angebot != null)
            {
                // This runs for both a found and a new order, so the positions are re-linked on
                // every call with a quote, not just the first one.
                UpdateAuftragErhaltenPositionReferences(commandExecutor, progress, angebot, auftrag, overrideAuftragErhaltenTo);
            }

            #endregion

            // Passing null clears the progress text on success; if an exception is thrown earlier,
            // the message is left as it was.
            progress.TrySetMessage(null);
            return auftrag;
        }

        /// <summary>
        /// If <paramref name="angebot"/> is specified, then an existing <see cref="Auftrag"/> with the <see cref="Auftrag.AngebotID"/> set to <see cref="IMappableObjectID.ID"/> is considered
        /// and is returned instead of creating a new record. If an record can not be found, a new record in the database that refers to the <paramref name="angebot"/> - object is created and filled with
        /// all values from the <paramref name="angebot"/>-object. If <paramref name="angebot"/> is not specified then <see cref="Auftrag"/> is created.
        /// </summary>
        /// <param name="progress">
        /// A <see cref="IProgress"/> object that receives the progress messages.
        /// </param>
        /// <param name="angebot">
        /// Specify an object that inherits from <see cref="AngebotBase"/>.
        /// </param>
        /// <param name="overrideAuftragErhaltenTo">
        /// <see cref="AuftragErhaltenOverride.SetToNoAuftragErhalten"/>: will set <see cref="IAngebotAuftragPosition.AuftragErhalten"/> to false / <see cref="AuftragErhaltenOverride.SetToAuftragErhalten"/>: will set <see cref="IAngebotAuftragPosition.AuftragErhalten"/> to true / <see cref="AuftragErhaltenOverride.DoNotChange"/>: Nothing will be changed on <see cref="IAngebotAuftragPosition.AuftragErhalten"/>
        /// </param>
        public static Auftrag CreateOrUpdateAuftragFromAngebot(IProgress progress, AngebotBase angebot, AuftragErhaltenOverride overrideAuftragErhaltenTo)
        {
            // The transaction is disposed when the call returns or throws, so the lookup, the
            // insert and the position updates share one transaction.
            using (var executor = ConnectionHandler.SqlUseTransaction())
            {
                return CreateOrUpdateAuftragFromAngebot(executor, progress, angebot, overrideAuftragErhaltenTo);
            }
        }

        /// <summary>
        /// Updates the <see cref="AngebotAuftragPosition.AuftragID"/> of all positions whose <see cref="AngebotAuftragPosition.AngebotID"/> refers to the offer,
        /// depending on <paramref name="overrideAuftragErhaltenTo"/>.
        /// </summary>
        /// <param name="angebot">
        /// Passing null is possible, then <see cref="AuftragBase.AngebotID"/> of <paramref name="auftrag"/> is used.
        /// </param>
        /// <param name="auftrag">
        /// The <see cref="Auftrag"/> object that refers to the object that was (newly) created.
        /// </param>
        public static void UpdateAuftragErhaltenPositionReferences(ICommandExecutor commandExecutor, IProgress progress, AngebotBase angebot, AuftragBase auftrag, AuftragErhaltenOverride overrideAuftragErhaltenTo)
        {
            if (commandExecutor == null)
            {
                throw new ArgumentNullException(nameof(commandExecutor));
            }

            if (auftrag == null)
            {
                throw new ArgumentNullException(nameof(auftrag));
            }

            // progress is used without a null check, unlike commandExecutor and auftrag.
            progress.TrySetMessage(AppEx.AppFindString("refreshingPositionsDotDotDot"));

            // The quote's ID wins over auftrag.AngebotID; an order with no AngebotID and no quote
            // throws before any command runs.
            var angebotID = angebot != null ? angebot.ID : auftrag.AngebotID.HasValue ? auftrag.AngebotID.Value : throw new ArgumentException("auftrag.AngebotID does not have a value and no angebot-object was provided!", nameof(auftrag));

            // SetTo... overwrites AuftragErhalten on every position of the quote and sets
            // AuftragID to match, or to null when the flag is false.
            if (overrideAuftragErhaltenTo != AuftragErhaltenOverride.DoNotChange)
            {
                var writeBackCommand = GetCreateOrderCommandUpdateAuftragIDSetAuftragErhaltenUpdateBuilder(angebotID, overrideAuftragErhaltenTo == AuftragErhaltenOverride.SetToAuftragErhalten, auftrag.ID);
                commandExecutor.ExecuteNonQuery(writeBackCommand);
            }
            else
            {
                // DoNotChange keeps the flags and only syncs AuftragID: positions flagged true
                // point to this order, positions flagged false are set to null.
                var writeBackCommand = GetCreateOrderCommandUpdateAuftragIDWhereAuftragErhaltenUpdateBuilder(angebotID, true, auftrag.ID);
                commandExecutor.ExecuteNonQuery(writeBackCommand);
                writeBackCommand = GetCreateOrderCommandUpdateAuftragIDWhereAuftragErhaltenUpdateBuilder(angebotID, false, null);
                commandExecutor.ExecuteNonQuery(writeBackCommand);
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Leaves the caller's IProgress message on "creating"; the public entry point resets it
        /// afterwards.
        /// </summary>
        private static T CreateAndInsertAuftrag<T>(ICommandExecutor commandExecutor, IProgress progress, AngebotBase angebot) where T : AuftragBase, new()
        {
            SetProgressMessageCreatingElement(progress, "assignment");

            var order = CreateEmpty<T>();

            if (angebot != null)
            {
                // This check runs before any field is copied, so a quote without a customer fails
                // before the order is changed or inserted.
                if (!angebot.KundeID.HasValue)
                {
                    throw new InvalidOperationException(AppEx.AppFindString("canNotCreateAssignmentFromOfferWithoutCustomer"));
                }

                angebot.CopyAdresseTo(order);
                order.AnfrageNummer = angebot.AnfrageNummer;
                order.AngebotAuftragNummer = angebot.AngebotAuftragNummer;
                order.AngebotID = angebot.ID;
                order.AnsprechpartnerID = angebot.AnsprechpartnerID;
                order.Freitext = angebot.Freitext;
                // Safe to read .Value because HasValue was checked above.
                order.KundeID = angebot.KundeID.Value;
                order.LieferantenAnfragenFaelligAm = angebot.LieferantenAnfragenFaelligAm;
                order.AngebotID = angebot.ID;
                order.Type = angebot.Type;
                order.VersandartID = angebot.VersandartID;
            }
            else
            {
                // With no quote, the customer must be picked in a modal dialog; this blocks the
                // calling thread, so it must run on the UI thread.
                var customSelectionDialog = new KundeAuswahl();
                // The dialog is checked before Window so a DialogBase gets the owner through its
                // own cast; any other progress leaves the dialog without an owner.
                if (progress is DialogBase<MahApps.Metro.Controls.MetroWindow> dialog)
                {
                    customSelectionDialog.Owner = (System.Windows.Window)dialog;
                }
                else if (progress is System.Windows.Window window)
                {
                    customSelectionDialog.Owner = window;
                }
                var dialogResult = customSelectionDialog.ShowDialog();

                // ShowDialog returns a nullable bool; both false and null count as cancel, and no
                // order is inserted.
                if (dialogResult != true)
                {
                    throw new InvalidOperationException(AppEx.AppFindString("canNotCreateAssignmentWithoutCustomer"));
                }

                order.KundeID = customSelectionDialog.SelectedItem.ID;
            }

            //insert
            order.ID = commandExecutor.ExecuteNonQuery(order.ToInsertBuilder());
            return order;
        }

        /// <exception cref="InvalidOperationException">
        /// The method tries to set a wrong state on a <see cref="IAngebotAuftragPosition"/>!
        /// </exception>
        private static UpdateBuilder GetCreateOrderCommandUpdateAuftragIDSetAuftragErhaltenUpdateBuilder(long angebotID, bool newAuftragErhaltenValue, long? auftragID)
        {
            // Setting the flag to true without an order ID would mark positions as received with
            // no order to point to, so that case throws instead.
            if (newAuftragErhaltenValue == true && !auftragID.HasValue)
            {
                throw new InvalidOperationException($"{newAuftragErhaltenValue} can not be {AuftragErhaltenOverride.SetToAuftragErhalten} if {auftragID} is null!");
            }

            return new UpdateBuilder
            {
                SetList = new KeyValuePairCollection
                {
                    KeyValuePair.FromMappableObject<AngebotAuftragPosition>(nameof(AngebotAuftragPosition.AuftragID), newAuftragErhaltenValue == false ? null : auftragID, true),
                    KeyValuePair.FromMappableObject<AngebotAuftragPosition>(nameof(AngebotAuftragPosition.AuftragErhalten), newAuftragErhaltenValue, true),
                },
                TableName = TableName.FromMappableObject<AngebotAuftragPosition>(),
                Where = FieldValueComparer.FromMappableObject<AngebotAuftragPosition>(nameof(AngebotAuftragPosition.AngebotID), Operator.Equal, angebotID, true)
            };
        }

        /// <summary>
        /// Only updates AuftragID on positions of this quote whose AuftragErhalten equals
        /// auftragErhaltenWertIst; the flag itself is never changed.
        /// </summary>
        private static UpdateBuilder GetCreateOrderCommandUpdateAuftragIDWhereAuftragErhaltenUpdateBuilder(long angebotID, bool auftragErhaltenWertIst, long? newAuftragID)
        {
            return new UpdateBuilder
            {
                SetList = KeyValuePair.FromMappableObject<AngebotAuftragPosition>(nameof(AngebotAuftragPosition.AuftragID), newAuftragID, true),
                TableName = TableName.FromMappableObject<AngebotAuftragPosition>(),
                Where = new AndWhere
                {
                    FieldValueComparer.FromMappableObject<AngebotAuftragPosition>(nameof(AngebotAuftragPosition.AngebotID), Operator.Equal, angebotID, true),
                    FieldValueComparer.FromMappableObject<AngebotAuftragPosition>(nameof(AngebotAuftragPosition.AuftragErhalten), Operator.Equal, auftragErhaltenWertIst, true),
                }
            };
        }

        /// <summary>
        /// ExecuteMapSingle maps one row from the result; the caller treats a null return as "no
        /// match".
        /// </summary>
        private static T GetMappableObjectWhereFieldEquals<T>(ICommandExecutor commandExecutor, string nameofProperty, object value) where T : MappableObject, new()
        {
            var selectCommand = new SelectBuilder
            {
                Fields = Field.All,
                From = TableName.FromMappableObject<T>(),
                Where = FieldValueComparer.FromMappableObject<T>(nameofProperty, Operator.Equal, value, true)
            };
            return commandExecutor.ExecuteMapSingle<T>(selectCommand);
        }
        #endregion

        #region Progress messages

        private static void SetProgressMessageCreatingElement(IProgress progress, string elementNameResourceKey)
        {
            // The element's name, looked up under its resource key, is filled into the format string.
            var message = AppEx.AppFindString("creatingXDotDotDot", AppEx.AppFindString(elementNameResourceKey));
            progress.TrySetMessage(message);
        }

        private static void SetProgressMessageSearchingForExistingElement(IProgress progress, string elementNameResourceKey)
        {
            var message = AppEx.AppFindString("searchingForExistingXDotDotDot", AppEx.AppFindString(elementNameResourceKey));
            progress.TrySetMessage(message);
        }
        #endregion
    }

    /// <summary>
    /// The values are only read through the enum members; none of the shown code depends on their
    /// numbers.
    /// </summary>
    internal enum AuftragErhaltenOverride
    {
        DoNotChange = 0,
        SetToAuftragErhalten = 1,
        SetToNoAuftragErhalten  = 2
    }
}
