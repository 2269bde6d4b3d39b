namespace ZendaRa
{
    using UnityEngine;

    /// <summary>
    /// Data asset with access to the game's save database.
    /// </summary>
    public class WriteableScriptableObject : ScriptableObject
    {
        private static DbAccess dbAccess;

        /// <summary>
        /// The one database connection, on &lt;persistentDataPath&gt;/game.db; it is made again when
        /// the data folder has changed.
        /// </summary>
        public DbAccess DatabaseAccess
        {
            get
            {
                string path = Application.persistentDataPath + "/game.db";
                if (dbAccess == null || dbAccess.FilePath != path)
                {
                    dbAccess = new DbAccess(path);
                }
                return dbAccess;
            }
        }

        public virtual void Init()
        {
        }
    }
}
