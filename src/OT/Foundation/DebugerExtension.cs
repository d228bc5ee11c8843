using valnoVex;

namespace OT.Foundation
{
    /// <summary>
    /// Debug logging from any object, tagged with its type; it goes through valnoVex.Debugger, so
    /// it is dropped unless Debugger's DEBUG is on.
    /// </summary>
    public static class DebugerExtension
    {
        public static void LogError(this object self, string message)
        {
            Debugger.LogError(Tag(self) + message);
        }

        public static void LogWarning(this object self, string message)
        {
            Debugger.LogWarning(Tag(self) + message);
        }

        private static string Tag(object self)
        {
            return self == null ? string.Empty : "[" + self.GetType().Name + "] ";
        }
    }
}
