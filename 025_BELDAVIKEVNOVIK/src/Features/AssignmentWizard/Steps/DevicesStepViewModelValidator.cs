/*
 * Requires at least one device. When devices exist, none may be Invalid, except that devices
 * already AlreadyCompleted are left out of that check.
 */
using System.Linq;
using FluentValidation;

namespace BELDAVIK.EVNOVIK.Features.AssignmentWizard.Steps;

public class DevicesStepViewModelValidator : AbstractValidator<DevicesStepViewModel>
{
    public DevicesStepViewModelValidator()
    {
        this.RuleFor(x => x.DeviceVms.Count).GreaterThan(0);

        this.RuleFor(x => x.DeviceVms)
            .Must(y => y.Where(d => d.Status != Model.DeviceLevelStatus.AlreadyCompleted)
                .All(d => d.Status != Model.DeviceLevelStatus.Invalid))
            .When(x => x.DeviceVms != null &&
                       x.TotalDevicesCount > 0);
    }
}
