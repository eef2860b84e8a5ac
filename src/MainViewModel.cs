namespace ConverterUnitApps
{
    /// <summary>
    /// Shared by every page through App.ViewModel. Nothing binds to it, so it holds no data.
    /// </summary>
    public class MainViewModel
    {
        public bool IsDataLoaded { get; private set; }

        public void LoadData()
        {
            IsDataLoaded = true;
        }
    }
}
