namespace Sollavex.Gemeinsam.WPF.Applikation
{
    /// <summary>
    /// Window messages handed to <see cref="NativeMethods.MessageHandler"/>.
    /// </summary>
    public enum WM : uint
    {
    }
}
