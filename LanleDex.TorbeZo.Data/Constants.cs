namespace LanleDex.TorbeZo.Data
{
    /// <summary>
    /// Define todos os aspetos da app que são específicos da marca, como
    /// nome, domínio, textos das definições e tópicos de alertas
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Nome da app
        /// </summary>
        public const string APP_NAME = "Obrelix";
        /// <summary>
        /// Domínio principal do site
        /// </summary>
        public const string URI_HOST = "www.obrelix.pt/";
        /// <summary>
        /// SITE_URL repeats this literal rather than using HTTP_URL, so changing the scheme here
        /// leaves SITE_URL unchanged.
        /// </summary>
        public const string HTTP_URL = "https://";
        /// <summary>
        /// URL principal do site
        /// </summary>
        public const string SITE_URL = "https://" + URI_HOST;
        
        public const string globalSwitchLabel = "Alertas de última hora";

        public const string topicsSwitchLabel = "Alertas por categorias";

        public const string settingsShortTitle = "Definições";

        public const string settingsTitle = "Ativar alertas";

        /// <summary>
        /// Must stay index-aligned with TOPICS_LIST_KEYS: entry i is the display name for key i, so
        /// both arrays need the same length and order. These are static fields, not readonly, so
        /// either array can be reassigned or changed at runtime.
        /// </summary>
        public static string[] TOPICS_LIST = new string[] { "Ensaios", "Desporto", "Tech", "Ecologia", "Lifestyle" };

        /// <summary>
        /// Subscription keys, lowercase, one per label in TOPICS_LIST.
        /// </summary>
        public static string[] TOPICS_LIST_KEYS = new string[] { "ensaios", "desporto", "tech", "ecologia", "lifestyle" };
    }
}
