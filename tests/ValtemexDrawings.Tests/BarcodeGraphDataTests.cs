/*
 * Checks that Clone gives the copy its own translation items: editing the copy's left label leaves
 * the source's alone, while the rear label, unset top label and size carry over.
 */
using System.Drawing;
using VALTEMEX.Drawings.Contracts.Input;
using VALTEMEX.WPF.Core.DataModels;
using Xunit;

namespace ValtemexDrawings.Tests
{
    public class BarcodeGraphDataTests
    {
        [Fact]
        public void Editing_a_label_on_a_clone_leaves_the_source_unchanged()
        {
            var source = new BarcodeGraphData { LeftTranslation = new GenericTranslatableItem<string>("Links"), RearTranslation = new GenericTranslatableItem<string>("Hinten"), BarcodeGraphSize = new Size(40, 30) };

            var copy = (BarcodeGraphData)source.Clone();
            copy.LeftTranslation.TranslationValue = "Left";

            // Expected order: source left, copy left, copy rear, copy top (null), copy size.
            Assert.Equal(new object[] { "Links", "Left", "Hinten", null, new Size(40, 30) },
                new object[] { source.LeftTranslation.TranslationValue, copy.LeftTranslation.TranslationValue, copy.RearTranslation.TranslationValue, copy.TopTranslation, copy.BarcodeGraphSize });
        }
    }
}
