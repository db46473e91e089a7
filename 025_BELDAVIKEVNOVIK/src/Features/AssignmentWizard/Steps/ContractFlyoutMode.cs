/*
 * Selects whether the contract flyout is in View or Edit mode.
 */
namespace BELDAVIK.EVNOVIK.Features.AssignmentWizard.Steps
{
    public enum ContractFlyoutMode
    {
        View,
        Edit
    }
}
