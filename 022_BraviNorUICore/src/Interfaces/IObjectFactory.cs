/*
 * Builds an instance of a Type chosen at runtime and returns it as object.
 */
using System;
namespace BraviNor.UI.Core.Interfaces
{
    public interface IObjectFactory
    {
        object CreateUninitialised(Type type);
    }
}
