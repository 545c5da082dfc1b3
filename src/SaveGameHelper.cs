using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Static class to help saving/loading files (user data)
/// ALlows to change the method for handling ALL saves/loads in the game by simply changing a few parameters (and not on Awake())
/// Always use JsonUtility instead of XML or things like that.
/// Use BOM UTF-8 encoded files to support non-keyboard standard chars
/// </summary>
public static class SaveGameHelper
{
    private static bool _isInitialized;

    // Accessors
    public static bool IsInitialized
    {
        get
        {
            return _isInitialized;
        }
    }

    #region methods

    /// <summary>
    /// Call it (if needed) in Awake of main script
    /// Sets a few parameters to optimize later code
    /// </summary>
    public static void Init()
    {
        if(_isInitialized)
            return;

        // Prevent unnecessary loads at runtime
        _isInitialized = true;		
	}

    /// <summary>
    /// Call if needed at the end (in a quit menu for instance)
    /// </summary>
    public static void Exit()
    {
        _isInitialized = false;
    }

    /// <summary>
    /// Apps lost focus
    /// </summary>
	private static void OnApplicationLostFocus()
    {
    }

    /// <summary>
    /// Save the specified object to the specified file's path
    /// With the specified format
    /// </summary>
    public static bool Save(object objectToSave, SaveGameFormat format, SaveGameContainer container, string filenameOrPlayerPrefsKey)
    {
        if(objectToSave == null)
            throw new Exception("Save : objectToSave is null");

        try
        {
            // get relevant info
            string savePath = SaveGameHelper.GetSavePath(filenameOrPlayerPrefsKey);

            // serialize data
            if(format == SaveGameFormat.Binary)
            {
                BinaryFormatter bf = new BinaryFormatter();

                if(container == SaveGameContainer.File)
                {
                    using(FileStream fs = new FileStream(savePath, FileMode.Create))
                        bf.Serialize(fs, objectToSave);
                }
                else if(container == SaveGameContainer.PlayerPrefs)
                {
                    using(MemoryStream ms = new MemoryStream())
                    {
                        bf.Serialize(ms, objectToSave);

                        string serializeP = Convert.ToBase64String(ms.ToArray());
                        PlayerPrefs.SetString(filenameOrPlayerPrefsKey, serializeP);
                        PlayerPrefs.Save();
                    }
                }
                else
                    throw new Exception("container unknown"); 
            }
            else if(format == SaveGameFormat.Json)
            {
                string json = JsonUtility.ToJson(objectToSave);

                // proceed
                if(container == SaveGameContainer.File)
                    File.WriteAllText(savePath, json);
                else if(container == SaveGameContainer.PlayerPrefs)
                    PlayerPrefs.SetString(filenameOrPlayerPrefsKey, json);
                else
                    throw new Exception("container unknown"); 
            }
            else
                throw new Exception("format unknown");
        }
        catch(Exception e)
        {
            DebugHelper.LogException(e);

            return false;
        }

        return true;
    }

    /// <summary>
    /// Saves To Cloud
    /// </summary>
    public static bool SaveToCloud(object objectToSave, SaveGameFormat format, string filenameOrPlayerPrefsKey)
    {
        bool result = false;

        try
        {
            string savePath = SaveGameHelper.GetSavePath(filenameOrPlayerPrefsKey);

            // serialize data
            if(format == SaveGameFormat.Binary)
            {
            }
            else if(format == SaveGameFormat.Json)
            {
                string json = JsonUtility.ToJson(objectToSave);
            }
            else
                throw new Exception("format unknown");
        }
        catch(Exception e)
        {
            DebugHelper.LogException(e);

            return false;
        }

        return result;
    }

    /// <summary>
    /// Load the specified file's path
    /// With the specified format
    /// Returns and instance of T
    /// </summary>
    public static T Load<T>(SaveGameFormat format, SaveGameContainer container, string filenameOrPlayerPrefsKey)
    {
        T resultClass = default(T); 

        if(!SaveGameHelper.DoesSaveGameExist(container, filenameOrPlayerPrefsKey))
            return resultClass;
        
        try
        {
            if(container == SaveGameContainer.File)
            {
                // Get file path
                string savePath = SaveGameHelper.GetSavePath(filenameOrPlayerPrefsKey);

                if(format == SaveGameFormat.Binary)
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Binder = new SaveGameBinder<T>();

                    using(FileStream fs = new FileStream(savePath, FileMode.Open))
                    {
                        // check that stream isn't 0 ! : file corrupted
                        if(fs.Length > 0)
                            resultClass = (T)bf.Deserialize(fs);
                    }
                }
                else if(format == SaveGameFormat.Json)
                {
                    // UTF-8 BOM encoded
                    string json = File.ReadAllText(savePath, System.Text.Encoding.UTF8);

                    resultClass = JsonUtility.FromJson<T>(json);  
                }
                else
                    throw new Exception("format unknown");
            }
            else if(container == SaveGameContainer.PlayerPrefs)
            { 
                // get serialized data
                string serializeP = PlayerPrefs.GetString(filenameOrPlayerPrefsKey);

                if(format == SaveGameFormat.Binary)
                {
                    byte[] b = Convert.FromBase64String(serializeP);

                    BinaryFormatter br = new BinaryFormatter();
                    br.Binder = new SaveGameBinder<T>();
                    using(MemoryStream ms = new MemoryStream(b))
                        resultClass = (T)br.Deserialize(ms); 
                }
                else if(format == SaveGameFormat.Json)
                    resultClass = JsonUtility.FromJson<T>(serializeP);
                else
                    throw new Exception("format unknown");
            }
            else
                throw new Exception("container unknown");                   
        }
        catch(Exception e)
        {
			// notify
            DebugHelper.LogError(e.Message);

            // return default
            resultClass = default(T);
        }
        
        return resultClass;
    }

    /// <summary>
    /// Load from the cloud: asynchronous
    /// </summary>
    public static void LoadFromCloud(SaveGameFormat format, string filenameOrPlayerPrefsKey)
    {
    }

    /// <summary>
    /// Loads From Cloud (WITHOUT TRIGGERING MESSAGE CONFIRMATION)
    /// Used by loadgame() to resolve possible conflict with localsave
    /// </summary>
    public static string LoadFromCloudWithoutRaisingReceivedEvent(SaveGameFormat format, string filenameOrPlayerPrefsKey)
    {
        return null;
    }

    /// <summary>
    /// Load map from cloud asynchronous: specific, since there can be a lot of maps
    /// </summary>
    public static void LoadMapFromCloud(SaveGameFormat format, string entryID, MapID mapID, string filenameOrPlayerPrefsKey)
    {
    }

    /// <summary>
    /// Removes the obsolete maps
    /// </summary>
    public static void RemoveObsoleteMapsFromCloud()
    {
    }

    /// <summary>
    /// Deletes the specified file's path
    /// </summary>
    public static bool Delete(SaveGameContainer container, string filenameOrPlayerPrefsKey)
    {
        try
        {
            if(container == SaveGameContainer.File)
                File.Delete(GetSavePath(filenameOrPlayerPrefsKey));
            else if(container == SaveGameContainer.PlayerPrefs)
            {
                PlayerPrefs.DeleteKey(filenameOrPlayerPrefsKey);
                PlayerPrefs.Save();
            }
            else
                throw new Exception("container unknown");
        }
        catch(Exception e)
        {
            DebugHelper.LogException(e);

            return false;
        }

        return true;
    }

    /// <summary>
    /// Determines whether file exists at the path of the specified filename.
    /// </summary>
    public static bool DoesSaveGameExist(SaveGameContainer container, string filenameOrPlayerPrefsKey)
    {
        if(container == SaveGameContainer.File)
            return File.Exists(GetSavePath(filenameOrPlayerPrefsKey));
        else if(container == SaveGameContainer.PlayerPrefs)
            return PlayerPrefs.HasKey(filenameOrPlayerPrefsKey);
        else
            throw new Exception("container unknown");
    }

    /// <summary>
    /// Gets the save path
    /// </summary>
    private static string GetSavePath(string filename)
	{
        return Path.Combine(Application.persistentDataPath, filename);
    }


    /// <summary>
    /// Determines whether this LocalUser is authenticated
    /// </summary>
    public static bool IsCloudAvailable()
    {
        return false;
    }

    /// <summary>
    /// Deserialize the specified data of specified format
    /// </summary>
    public static T Deserialize<T>(SaveGameFormat format, string data)
    {
        if(format == SaveGameFormat.Binary)
        {
            byte[] b = Convert.FromBase64String(data);

            BinaryFormatter br = new BinaryFormatter();
            br.Binder = new SaveGameBinder<T>();
            using(MemoryStream ms = new MemoryStream(b))
                return  (T)br.Deserialize(ms); 
        }
        else if(format == SaveGameFormat.Json)
            return JsonUtility.FromJson<T>(data);
        else
            throw new Exception("format unknown");

        #endregion
    }

    /// <summary>
    /// A binary save holds T, the classes derived from it and the classes declared inside those:
    /// any other type named in the file stops the load before it is made
    /// </summary>
    private class SaveGameBinder<T> : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = typeof(T).Assembly.GetType(typeName);
            for(Type owner = type; owner != null; owner = owner.DeclaringType)
            {
                if(typeof(T).IsAssignableFrom(owner))
                    return type;
            }
            throw new SerializationException("Type not allowed in a save: " + typeName);
        }
    }
}
