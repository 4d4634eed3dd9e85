/*
 * Holds one prepared print job: the source item and positions, their print copies, the chosen
 * flags, form key, document name and stream info. The constructor sorts the print positions in
 * place. ShowListPageDocumentPaginatorPeview then hands the print item, sorted positions and
 * settings to PrintFormHelper to show a list-page preview.
 */
using System;
using System.Collections.Generic;

using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.GUI;
using de.BrileTia.Printing.Controls;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS
{
    /// <summary>
    /// TPrintItem and TPrintPosition derive from the source types, so each print copy is also a
    /// source object.
    /// </summary>
    class PrintData<TItem, TPosition, TPrintItem, TPrintPosition> where TItem : MappableWWSObject where TPosition : PositionBase where TPrintItem : TItem, new() where TPrintPosition : TPosition, new()
    {
        public PrintData(PrintFormKey formKey, PrintFormHelper.PrintStreamInfo printStreamInfo, TItem sourceObject, IEnumerable<TPosition> sourcePositions, PrintFlags? flags, string documentName, TPrintItem item, List<TPrintPosition> positions)
        {
            FormKey = formKey;
            PrintStreamInfo = printStreamInfo;
            SourceObject = sourceObject;
            SourcePositions = sourcePositions;
            Flags = flags;
            DocumentName = documentName;
            Item = item;
            Positions = positions;
            // Sort reorders the caller's list itself; if TPrintPosition has no default comparison,
            // Sort throws InvalidOperationException.
            Positions.Sort();
        }

        public string DocumentName { get; }
        public PrintFlags? Flags { get; }
        public PrintFormKey FormKey { get; }
        public TPrintItem Item { get; }
        public List<TPrintPosition> Positions { get; }
        public TItem SourceObject { get; }
        public IEnumerable<TPosition> SourcePositions { get; }

        internal PrintFormHelper.PrintStreamInfo PrintStreamInfo { get; }


        public void ShowListPageDocumentPaginatorPeview<TPageControl>(DateTime printTime) where TPageControl : XAMLListPage
        {
            PrintFormHelper.ShowListPageDocumentPaginatorPeview<TPrintItem, TPrintPosition, TPageControl>(PrintStreamInfo, Item, Positions, printTime, DocumentName, FormKey);
        }
    }
}
