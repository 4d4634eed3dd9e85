using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Shared command that empties the parameter's work plan. It is disabled while the parameter is
    /// null.
    /// </summary>
    class ClearWorkPlanCommand : CommandBase<IHaveArbeitsplan>
    {
        public static readonly ClearWorkPlanCommand Instance = new ClearWorkPlanCommand();

        public override bool CanExecute(IHaveArbeitsplan arbeitsplan) => arbeitsplan != null;
        public override void Execute(IHaveArbeitsplan arbeitsplan) => arbeitsplan.ClearArbeitsplan();
    }
}
