using SolsaTra.V1.Module.Versions;

namespace SolsaTra.V1.Module.Online
{
    /// <summary>Содержит параметры для загрузки DML файла</summary>
    public class LoadDmlOptions
    {
        /// <summary>
        /// Null means no tool version was given; only the three-argument constructor sets it.
        /// </summary>
        private ToolVersion? _headToolVersion;
        private bool _loadModuleConfiguration;
        private bool _uploadFromHardware;

        /// <summary>Ревизия утилиты для которой нужно загрузить DML</summary>
        public ToolVersion? HeadToolVersion { get { return _headToolVersion; } set { _headToolVersion = value; } }

        /// <summary>Если true, то загружается конфигурация модуля</summary>
        public bool LoadModuleConfiguration { get { return _loadModuleConfiguration; } set { _loadModuleConfiguration = value; } }

        /// <summary>Если true, то DML загружается напрямую из контроллера</summary>
        public bool UploadFromHardware { get { return _uploadFromHardware; } set { _uploadFromHardware = value; } }

        public LoadDmlOptions()
        {
        }

        public LoadDmlOptions(bool loadModuleConfiguration, bool uploadFromHardware)
        {
            LoadModuleConfiguration = loadModuleConfiguration;
            UploadFromHardware = uploadFromHardware;
        }

        public LoadDmlOptions(bool loadModuleConfiguration, bool uploadFromHardware, ToolVersion headToolVersion)
        {
            LoadModuleConfiguration = loadModuleConfiguration;
            UploadFromHardware = uploadFromHardware;
            // The non-nullable argument is wrapped, so after this constructor HeadToolVersion has
            // a value.
            HeadToolVersion = headToolVersion;
        }

        // Just convenient for debugging
        public override string ToString()
        {
            // Reports only LoadModuleConfiguration; UploadFromHardware and HeadToolVersion are not
            // shown.
            return LoadModuleConfiguration ? "Load module configuration" : "Don't load module configuration";
        }
    }
}
