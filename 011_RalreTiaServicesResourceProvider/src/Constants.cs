/*
 * Holds shared strings: a format for invalid-entity errors, taking the invalid item and then the
 * entity id, and a key name.
 */
using System;

namespace RalreTia.Services.Resource.Provider.Graph
{
  public static class Constants
  {
    public static readonly string ErrorEntityFormatInvalid = "Error: {0} is invalid. Entity ID: {1}";
    public static readonly string Version = "version";
  }
}
