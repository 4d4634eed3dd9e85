/*
 * Copies an article's default work plan onto an object that carries both a work plan and an
 * article ID. Execute loads the article by ID inside a progress dialog and has the article copy
 * its plan to the target. The non-generic class fixes the type parameter and exposes a shared
 * Instance.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using System.Windows.Threading;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    class LoadDefaultWorkPlanCommand : LoadDefaultWorkPlanCommand<Objects.IHaveArbeitsplanWithArtikelReference>
    {
        public static readonly LoadDefaultWorkPlanCommand Instance = new LoadDefaultWorkPlanCommand();
    }

    class LoadDefaultWorkPlanCommand<T> : CommandBase<T> where T : Objects.IHaveArbeitsplan, Objects.IHaveArtikelID
    {
        public static readonly LoadDefaultWorkPlanCommand<T> Instance = new LoadDefaultWorkPlanCommand<T>();

        public override bool CanExecute(T arbeitsplan)
        {
            // The command needs a non-null target with a non-zero ArtikelID, the ID used
            // afterwards to load the article.
            return arbeitsplan != null && arbeitsplan.ArtikelID != 0L;
        }

        public override void Execute(T arbeitsplan)
        {
            ProgressDialog.Show((progressbar, dispatcher) =>
            {
                var artikel = Objects.MappableObjectID.SelectAndMapSingle<Objects.ArtikelBase>(arbeitsplan.ArtikelID);
                // If no article is found for the ID, the target's work plan stays unchanged.
                if (artikel == null)
                {
                    return;
                }
                artikel.CopyArbeitsplanTo(arbeitsplan);
            });
        }
    }
}
