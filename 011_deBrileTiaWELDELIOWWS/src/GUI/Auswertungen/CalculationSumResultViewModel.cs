using System;
using System.Collections.Generic;
using System.Linq;
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Core.UI;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI.Auswertungen
{
    /// <summary>
    /// Net and gross totals shown with an evaluation list.
    /// </summary>
    internal interface ICalculationSumResultViewModel
    {
        CalculationSumResult Result { get; }
    }

    internal class CalculationSumResult
    {
        public Money? Netto { get; set; }

        public Money? Brutto { get; set; }
    }

    /// <summary>
    /// Holds totals that were summed by its creator.
    /// </summary>
    internal class CalculationSumResultViewModel : NotifyBase, ICalculationSumResultViewModel
    {
        private CalculationSumResult _Result;

        public CalculationSumResultViewModel(CalculationSumResult result)
        {
            _Result = result;
        }

        public CalculationSumResult Result
        {
            get => _Result;
            protected set
            {
                _Result = value;
                RaisePropertyChanged();
            }
        }
    }

    /// <summary>
    /// Sums the calculations of the positions of the items a list has loaded, each time the list
    /// finishes loading.
    /// </summary>
    internal abstract class CalculationSumResultViewModelBase<TItem, TSelectedValue, TPosition> : CalculationSumResultViewModel
        where TItem : MappableObjectID
        where TPosition : IHaveCalculation, IMappable, new()
    {
        protected CalculationSumResultViewModelBase(IWWSItemsList<TItem, TSelectedValue> list) : base(null)
        {
            list.ItemsLoadedEvent += (s, e) =>
            {
                if (e.HasSucceeded)
                    Calculate(list.Items ?? Enumerable.Empty<TItem>());
            };
        }

        public void Calculate(IEnumerable<TItem> items)
        {
            Result = Sum(ConnectionHandler.SqlExecuteMapAll<TPosition>(GetSelectBuilder(items)));
        }

        /// <summary>
        /// Positions without a price count as 0.
        /// </summary>
        public CalculationSumResult Sum(IEnumerable<TPosition> positions)
        {
            Money netto = 0, brutto = 0;
            foreach (var pos in positions)
            {
                netto += GetFinalPriceTotalNetto(pos) ?? 0;
                brutto += GetFinalPriceTotalBrutto(pos) ?? 0;
            }
            return new CalculationSumResult { Netto = netto, Brutto = brutto };
        }

        protected virtual Money? GetFinalPriceTotalBrutto(TPosition pos) => pos.Kalkulation?.FinalPriceTotalBrutto;

        protected virtual Money? GetFinalPriceTotalNetto(TPosition pos) => pos.Kalkulation?.FinalPriceTotalNetto;

        protected abstract SelectBuilder GetSelectBuilder(IEnumerable<TItem> items);
    }

    /// <summary>
    /// Sums the calculated article positions of offers or orders; the positions are found through
    /// their column that relates to TItem.
    /// </summary>
    internal class CalculationSumResultViewModelArtikelPosition<TItem, TSelectedValue, TPosition> : CalculationSumResultViewModelBase<TItem, TSelectedValue, TPosition>
        where TItem : MappableObjectID
        where TPosition : ArtikelPositionKalkulationBase, new()
    {
        public CalculationSumResultViewModelArtikelPosition(IWWSItemsList<TItem, TSelectedValue> list) : base(list)
        {
        }

        protected override SelectBuilder GetSelectBuilder(IEnumerable<TItem> items)
        {
            var parentField = MappableObject.GetMap(typeof(TPosition)).Fields.First(f => f.Relation != null && (f.Relation.Type.IsAssignableFrom(typeof(TItem)) || typeof(TItem).IsAssignableFrom(f.Relation.Type)));
            return new SelectBuilder()
            {
                Fields = new FieldCollection() { TableName.FromMappableObject<TPosition>() },
                From = TableName.FromMappableObject<TPosition>(),
                Where = InBuilder<long>.CreateFromMappableObject<TPosition>(parentField.Property.Name, items.Select(i => i.ID))
            }.AddKalkulationSelectAndJoin<TPosition>();
        }
    }
}
