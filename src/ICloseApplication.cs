namespace GalmeVio
{
    /// <summary>
    /// Ends the program; the platform registers it with DependencyService.
    /// </summary>
    public interface ICloseApplication
    {
        void closeApplication();
    }
}
