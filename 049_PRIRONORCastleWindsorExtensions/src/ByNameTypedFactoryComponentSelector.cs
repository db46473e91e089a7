using System;
using System.Linq;
using System.Reflection;
using Castle.Facilities.TypedFactory;

namespace PRIRONOR.CastleWindsor.Extensions
{
    /// <summary>
    /// Typed factory selector that picks the component by name: the name is the factory method's
    /// first argument, or what the given function makes of it. The arguments are still passed on
    /// to the component by parameter name.
    /// </summary>
    public class ByNameTypedFactoryComponentSelector : DefaultTypedFactoryComponentSelector
    {
        private readonly Func<object, string> _nameSelector;

        public ByNameTypedFactoryComponentSelector()
            : this(argument => argument as string)
        {
        }

        public ByNameTypedFactoryComponentSelector(Func<object, string> nameSelector)
        {
            _nameSelector = nameSelector ?? throw new ArgumentNullException(nameof(nameSelector));
        }

        protected override string GetComponentName(MethodInfo method, object[] arguments)
        {
            return _nameSelector(arguments?.FirstOrDefault());
        }
    }
}
