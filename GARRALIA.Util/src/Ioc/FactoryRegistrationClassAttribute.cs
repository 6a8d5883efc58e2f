/*
 * Tags a class, once and not for subclasses, with a registration method's name, kept as a string
 * in RegistrationMethod.
 */
using System;

namespace GARRALIA.Util.Ioc
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class FactoryRegistrationClassAttribute : Attribute
    {
        public string RegistrationMethod { get; private set; }

        public FactoryRegistrationClassAttribute(string registrationMethod)
        {
            RegistrationMethod = registrationMethod;
        }
    }
}
