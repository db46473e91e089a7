/*
 * Validates a dimensioning device configuration view model with FluentValidation. A speed unit and
 * a positive maximum speed are required only when AllowSpeedUnitOfMeasure is true. Length unit,
 * instrument type, both object sizes and readability are always required, and each of the last
 * three is also checked by DimensionGreaterThanZeroValidation.
 */
using BELDAVIK.Devices.Legacy.ViewModel;using FluentValidation;

namespace BELDAVIK.Devices.Legacy.ViewModel
{
	public class DeviceDimensioningConfigurationValidationBase<T>:AbstractValidator<T>
		where T : IDeviceConfigurationViewModel
	{
		/// <summary>
		/// cannot have T without this.. it complains it cant find default constructor. which calls parent.
		/// </summary>
		public DeviceDimensioningConfigurationValidationBase()
		{
		}
	}

	public class DeviceDimensioningConfigurationValidation:DeviceDimensioningConfigurationValidationBase<DeviceDimensioningViewModel>
	{
		public DeviceDimensioningConfigurationValidation()
		{
			When(x => x.AllowSpeedUnitOfMeasure, () =>
			{
				RuleFor(x => x.SpeedUnitOfMeasure).NotNull();
			});

			When(x=>x.AllowSpeedUnitOfMeasure,()=>
			{
				// Must fails for a null MaximumSpeed as well as for a non-positive one: 0 or null
				// fails, 1 passes.
				RuleFor(x => x.MaximumSpeed).Must(y => y.HasValue && y.Value > 0);
			});

			RuleFor(x => x.LengthUnitOfMeasure).NotNull();
			RuleFor(x => x.DimensioningInstrumentType).NotNull();
			RuleFor(x => x.MaxObjectSize).NotNull();
			RuleFor(x => x.MinObjectSize).NotNull();
			RuleFor(x => x.Readability).NotNull();
			// These validators run in addition to the NotNull rules above.
			RuleFor(x => x.MaxObjectSize).SetValidator(new DimensionGreaterThanZeroValidation());
			RuleFor(x => x.MinObjectSize).SetValidator(new DimensionGreaterThanZeroValidation());
			RuleFor(x => x.Readability).SetValidator(new DimensionGreaterThanZeroValidation());
		}
	}

}
