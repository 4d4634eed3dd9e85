/*
 * Keeps one DefaultPrintForm per PrintFormKey as an observable collection, stored as XML in
 * printforms.xml beside the application config file. Loading never fails: a missing or unreadable
 * file gives an empty collection, and then every enum key that is still missing is added. Form
 * names are filled in later on background tasks, one database lookup per form ID. Saving creates
 * the target directory if needed.
 */
using de.BrileTia.Core;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    [Serializable]
    public class DefaultPrintSettings : ObservableCollection<DefaultPrintForm>
    {
        #region Static Methods

        /// <summary>
        /// Missing keys are collected first and added afterwards, so the list is not changed during
        /// the enum scan. For example, with three enum values and one stored form, two default
        /// forms are added. Duplicates that are already present are kept.
        /// </summary>
        static internal void AddNonExistingKeys(IList<DefaultPrintForm> list)
        {
            var toAdd = new List<PrintFormKey>();
            foreach (PrintFormKey item in Enum.GetValues(typeof(PrintFormKey)))
            {
                if (!list.Contains(i => i.FormKey == item))
                    toAdd.Add(item);
            }

            foreach (var item in toAdd)
            {
                list.Add(new DefaultPrintForm()
                {
                    FormKey = item
                });
            }
        }

        /// <summary>
        /// Fire-and-forget: the method returns at once. A single background task loads the forms
        /// one after another, because it waits on each lookup before starting the next.
        /// </summary>
        static internal void LoadAllFormNamesAsync(IEnumerable<DefaultPrintForm> forms)
        {
            Task.Run(() =>
            {
                foreach (var item in forms)
                {
                    LoadFormNamesAsync(item).Wait();
                }
            });
        }

        static internal DefaultPrintSettings LoadDefaultPrintSettings()
        {
            return LoadDefaultPrintSettings(FilePath);
        }

        /// <summary>
        /// Any deserialization exception is swallowed, so a corrupt file acts like a missing one.
        /// </summary>
        static internal DefaultPrintSettings LoadDefaultPrintSettings(string filePath)
        {
            DefaultPrintSettings result = new DefaultPrintSettings();
            if (File.Exists(filePath))
            {
                try
                {
                    result = File.ReadAllText(filePath).XmlDeserialize<DefaultPrintSettings>();
                }
                catch { }
            }

            // Covers a deserializer that returns null instead of throwing.
            if (result == null)
                result = new DefaultPrintSettings();

            AddNonExistingKeys(result);

            return result;
        }

        /// <summary>
        /// Sets the four name properties from a worker thread, one after another. Each ID gets its
        /// own scalar query.
        /// </summary>
        static internal Task LoadFormNamesAsync(DefaultPrintForm form)
        {
            return Task.Run(() =>
            {
                form.DocumentName = GetFormName(form.DocumentID);
                form.FirstPageName = GetFormName(form.FirstPageID);
                form.LastPageName = GetFormName(form.LastPageID);
                form.TextBlockPageName = GetFormName(form.TextBlockPageID);
            });
        }

        static internal void SaveDefaultPrintSettings(DefaultPrintSettings settings)
        {
            SaveDefaultPrintSettings(settings, FilePath);
        }

        static internal void SaveDefaultPrintSettings(DefaultPrintSettings settings, string filePath)
        {
            string dir = Path.GetDirectoryName(filePath);
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);

            var serializedString = settings.XmlSerializeString();
            File.WriteAllText(filePath, serializedString);
        }

        #endregion Static Methods

        #region Methods

        internal DefaultPrintForm GetForm(PrintFormKey key)
        {
            return this.FindItem(i => i.FormKey == key);
        }

        /// <summary>
        /// A null ID gives a null name without querying. A query failure returns the exception
        /// message, which then shows up as the form name.
        /// </summary>
        static private string GetFormName(long? formID)
        {
            if (!formID.HasValue)
                return null;

            try
            {
                return ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteScalar<string>(new SelectBuilder()
                {
                    Fields = Field.FromMappableObject<DruckFormular>("Bezeichnung", true),
                    From = TableName.FromMappableObject<DruckFormular>(),
                    Where = FieldValueComparer.FromMappableObject<DruckFormular>("ID", Operator.Equal, formID, true)
                });
            }
            catch(Exception ex)
            {
                return ex.Message;
            }
            
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Computed once when the type is initialized, from the directory of App.ConfigFilePath.
        /// </summary>
        static internal readonly string FilePath = Path.Combine(Path.GetDirectoryName(App.ConfigFilePath), "printforms.xml");

        #endregion Properties
    }

}
