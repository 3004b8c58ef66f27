/*
 * Maps each settings kind to its file and leaves the reading and writing to the settings objects.
 * The paths are properties, so each call works them out again. The project path follows whichever
 * book Book.GetInstance returns at the moment of the call.
 */
using AtomicBiz;
using AtomicConst;
using AtomicService.Interface;

namespace AtomicService
{
    /// <summary>
    /// AppSettings live in the AppData folder, ProjectSettings in the open book's .atomic folder.
    /// Each load reads the file again.
    /// </summary>
    public class SettingsService : ISettingsService
    {
        /// <summary>
        /// The file name is joined straight onto the folder string, with no separator added here.
        /// </summary>
        private static string AppSettingsFile => GeneralHelper.GetOsFolder(OsFolders.AppData) + "settings.txt";

        /// <summary>
        /// Unlike the app path, a backslash is put between the book's folder and the file name.
        /// </summary>
        private static string ProjectSettingsFile => Book.GetInstance().DatabaseFolder + "\\project.txt";

        public AppSettings LoadAppSettings()
        {
            var settings = new AppSettings();
            settings.ReadSettingsFile(AppSettingsFile);
            return settings;
        }

        public void SaveAppSettings(AppSettings settings)
        {
            settings.WriteSettingsFile(AppSettingsFile);
        }

        public ProjectSettings LoadProjectSettings()
        {
            var settings = new ProjectSettings();
            settings.ReadSettingsFile(ProjectSettingsFile);
            return settings;
        }

        public void SaveProjectSettings(ProjectSettings settings)
        {
            settings.WriteSettingsFile(ProjectSettingsFile);
        }
    }
}
