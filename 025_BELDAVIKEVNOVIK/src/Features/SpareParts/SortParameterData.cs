/*
 * Holds the spare-part lookup's sort choices, each a description paired with a DynamicData
 * comparer over SparePart, and which choice is selected. The constructor builds four fixed choices
 * and preselects the first, so SelectedItem starts non-null.
 */
using System.Collections.Generic;
using BELDAVIK.EVNOVIK.Model;
using DynamicData.Binding;
using GalaSoft.MvvmLight;

namespace BELDAVIK.EVNOVIK.Features.SpareParts
{
    /// <summary>
    /// The sort choices of the spare-part lookup; the selected one's Comparer orders the
    /// results (SparePartsLookupViewModel sorts on SelectedItem.Comparer).
    /// </summary>
    public class SortParameterData : ObservableObject
    {
        private SortContainer selectedItem;

        public SortParameterData()
        {
            // Descriptions are "<column> <direction>", as the lookup views match them on sorting.
            SortItems = new List<SortContainer>
            {
                new SortContainer("PartNumber Ascending", SortExpressionComparer<SparePart>.Ascending(p => p.PartNumber)),
                new SortContainer("PartNumber Descending", SortExpressionComparer<SparePart>.Descending(p => p.PartNumber)),
                new SortContainer("Description Ascending", SortExpressionComparer<SparePart>.Ascending(p => p.Description)),
                new SortContainer("Description Descending", SortExpressionComparer<SparePart>.Descending(p => p.Description))
            };
            // PartNumber ascending is the default order until another choice is picked.
            selectedItem = SortItems[0];
        }

        /// <summary>
        /// The property cannot be reassigned, but the list itself stays mutable.
        /// </summary>
        public List<SortContainer> SortItems { get; }

        public SortContainer SelectedItem
        {
            get { return selectedItem; }
            // MvvmLight's Set raises PropertyChanged only when the value differs; null is not
            // rejected.
            set { Set(ref selectedItem, value); }
        }
    }

    /// <summary>
    /// A display text and the comparer it stands for, both fixed at construction.
    /// </summary>
    public class SortContainer
    {
        public SortContainer(string description, IComparer<SparePart> comparer)
        {
            Description = description;
            Comparer = comparer;
        }

        public string Description { get; }

        public IComparer<SparePart> Comparer { get; }
    }
}
