/*
 * Gives a regex for artefact file names, which need at least one allowed character, and a
 * 50-character length cap.
 */
namespace BraviNor.Common
{
    public static class Validation
    {
        public const string GlobalArtefactFileNamePattern = @"^[a-zA-Z0-9 ÁÉÍÓÚÑáéíóúñçÇÀÈÌÒÙàèìòùÂÊÎÔÛâêîôûÄËÏÖÜäëïöüĘÓĄŚŁŻŹĆŃęóąśłżźćńåÅæÆøØß$€£.-]+$";
        public const int GlobalArtefactFileNameMaxLength = 50;
    }
}
