/*
 * Exposes the active style as a Type, plus a method that returns one.
 */
using System;
namespace BraviNor.UI.Core.Interfaces
{
    public interface IApplicationStyleHandler
    {
        Type CurrentStyle { get; }

        Type GetStyle();
    }
}
