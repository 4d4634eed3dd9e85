using System;
using System.Linq;

using Microsoft.Win32;

using de.BrileTia.Core.UI;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using de.BrileTia.WELDELIO.WWS.Objects;
using Arbeitsplan = de.BrileTia.WELDELIO.WWS.Objects.IHaveArbeitsplan;

namespace de.BrileTia.WELDELIO.WWS.MappableObjectFiles
{
    /// <summary>
    /// Load command for work-plan templates. Instance is a single shared object for bindings to
    /// reuse.
    /// </summary>
    class LoadWorkPlanTemplateFileCommand : LoadMappableObjectFileCommand<IHaveArbeitsplan, WorkPlanTemplateFile<IHaveArbeitsplan>, MappableObjectFileValue>
    {
        public static readonly LoadWorkPlanTemplateFileCommand Instance = new LoadWorkPlanTemplateFileCommand(AppEx.AppFindString("workPlanTemplateFileDialogFilter"));
        public LoadWorkPlanTemplateFileCommand(string openFileDialogFilter) : base(openFileDialogFilter)
        {
        }
    }

    /// <summary>
    /// Save counterpart of the load command, with the same file filter.
    /// </summary>
    class SaveWorkPlanTemplateFileCommand : SaveMappableObjectFileCommand<IHaveArbeitsplan, WorkPlanTemplateFile<IHaveArbeitsplan>, MappableObjectFileValue>
    {
        public static readonly SaveWorkPlanTemplateFileCommand Instance = new SaveWorkPlanTemplateFileCommand(AppEx.AppFindString("workPlanTemplateFileDialogFilter"));
        public SaveWorkPlanTemplateFileCommand(string saveFileDialogFilter) : base(saveFileDialogFilter)
        {
        }
    }

    [Serializable]
    public class WorkPlanTemplateFile<T> : MappableObjectFile<T>
        where T : IHaveArbeitsplan, IMappable
    {
        /// <summary>
        /// FilterProperty accepts only names in this list. These are the column names that the
        /// values are saved and mapped under; they equal the Arbeitsplan property names except
        /// ArbeitsplanKennzeichnung, whose column is ArbeitsplanKennzeichnun. Matching is exact and
        /// case-sensitive.
        /// </summary>
        private static readonly string[] workPlanFields =
                  {
                        nameof(Arbeitsplan.ArbeitsplanAnlagen),
                        nameof(Arbeitsplan.ArbeitsplanBeschaffung),
                        nameof(Arbeitsplan.ArbeitsplanBesonderePruefung),
                        nameof(Arbeitsplan.ArbeitsplanDemontageMontage),
                        nameof(Arbeitsplan.ArbeitsplanEndpruefung),
                        "ArbeitsplanKennzeichnun",
                        nameof(Arbeitsplan.ArbeitsplanOberflaeche),
                        nameof(Arbeitsplan.ArbeitsplanSchweißenBearbeiten),
                        nameof(Arbeitsplan.ArbeitsplanSonstiges),
                        nameof(Arbeitsplan.ArbeitsplanVersand),
                        nameof(Arbeitsplan.ArbeitsplanWareneingangspruefung),
                  };

        /// <summary>
        /// The commands' new() constraint requires this parameterless constructor.
        /// </summary>
        public WorkPlanTemplateFile() : base()
        {
        }

        protected override bool FilterProperty(string mappableObjectFieldName) => workPlanFields.Contains(mappableObjectFieldName);
    }
}
