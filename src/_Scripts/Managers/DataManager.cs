using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;



//----------------------------------------
// WARNING : ALL CHANGES TO THIS FILE MUST BE REFLECTED ON THE TOOLS >> DataManager GENERATOR!!!
//----------------------------------------

//We want this to be a MonoBehaviour for later on debug of this class and to save things on switch from scene... 

public class DataManager : MonoBehaviour
{
    public bool m_bCreatedThisSession = false;

    public SaveData savedData;

    //API
    private static DataManager instance = null;
    /// <summary>
    /// Looked up by GameObject name on first use. Without an object named DataManager this throws.
    /// </summary>
    public static DataManager Instance
    {
        get
        {
            if( instance == null ) {
                instance = GameObject.Find( "DataManager" ).GetComponent<DataManager>();
            }
            return instance;
        }
    }
	private DataManager( ){ }

    public FixedData fixedData;

    public string m_sDefaultSaveName;
    
    public void initSaveData()
    {

		if( savedData == null ) {
			savedData = new SaveData();
		}
    }

    public void initFixedData()
    {

		if( fixedData == null ) {
			fixedData = new FixedData();
		}
    }

	/// <summary>
	/// Takes the full application index, not a zero-based level. fixedData must be set before this
	/// is called.
	/// </summary>
	public LevelInfo getLevelInfo( int _iApplicationIndex ) //Receives full application index
	{
		return fixedData.m_aoLevelInfos[ Scenes.getZeroIndexLevel( _iApplicationIndex ) ];
	}

	/// <summary>
	/// Same index rule as getLevelInfo. savedData must be loaded or initialised first.
	/// </summary>
	public SaveDataLevel getLevelSavedInfo( int _iApplicationIndex ) //Receives full application index
	{
		return savedData.m_aoSinglePlayerLevels[ Scenes.getZeroIndexLevel( _iApplicationIndex ) ];
	}
	public void save()
	{
        save( m_sDefaultSaveName );
	}

    public void save( string _sFileName )
    {
		string sFilePath = Application.persistentDataPath +"/" + _sFileName;
        if( savedData == null ) {
            savedData = new SaveData(); //Ok, create a new one!
        }

        // FileMode.Create replaces any existing file. The stream is closed even when Serialize
        // throws.
        Stream oStream = File.Open( sFilePath, FileMode.Create );
        VersionDeserializationBinder oBinder = new VersionDeserializationBinder();
		BinaryFormatter oBinFormatter = new BinaryFormatter() { Binder = oBinder };
		
		try {
			oBinFormatter.Serialize( oStream, savedData );
		} finally {
			oStream.Close();
		}
    }
	
	public void load()
	{
        load( m_sDefaultSaveName ); //default save file
	}
    
    public void load( string _sFileName )
    {
		string sFilePath = Application.persistentDataPath +"/" + _sFileName;

		// A missing file yields fresh defaults and sets m_bCreatedThisSession. A file that fails
		// to deserialize throws and leaves savedData as it was.
		if( File.Exists( sFilePath ) ) {
			Stream oStream = File.Open( sFilePath, FileMode.Open );
			
			VersionDeserializationBinder oBinder = new VersionDeserializationBinder();
			BinaryFormatter oBinFormatter = new BinaryFormatter();
			oBinFormatter.Binder = oBinder;
			
			try {
				savedData = (SaveData)oBinFormatter.Deserialize( oStream );
			} finally {
				oStream.Close();
			}

		} else {
			savedData = new SaveData(); //Ok, create a new one!

            m_bCreatedThisSession = true; //#iOS97
		}
    }

    /// <summary>
    /// completeAll also writes the save file.
    /// </summary>
    public void fakeAndCompleteSave()
    {
        savedData.completeAll();
    }

    void OnDrawGizmos()
    {
    }
}




public sealed class VersionDeserializationBinder : System.Runtime.Serialization.SerializationBinder 
{
	public VersionDeserializationBinder( )
	{
	}
	
	/// <summary>
	/// Every named type is resolved in the executing assembly, whatever assembly the stream
	/// recorded. Returning null when a name is empty leaves binding to the formatter's default.
	/// </summary>
	public override System.Type BindToType( string assemblyName, string typeName ) 
	{ 
		if( !String.IsNullOrEmpty( assemblyName ) && !String.IsNullOrEmpty( typeName ) ) {
			Type typeToDeserialize = null;
			
			// For each assemblyName/typeName that you want to deserialize to
			// a different type, set typeToDeserialize to the desired type.
			assemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName;
		
			// The following line of code returns the type.
			typeToDeserialize = Type.GetType( String.Format( "{0}, {1}", typeName, assemblyName ) );
		
			return typeToDeserialize; 
		}
		
		return null; 
	}
}



[Serializable]
public class LevelInfo
{
    /// <summary>
    /// With the default -1, an unplayed level's infinite time never counts as beating these
    /// targets.
    /// </summary>
    public float m_fTimeToBeat = -1;
	public float m_fSpeedRunTime = -1;

    //Text rect
    private float m_fX = 0.25f;
    private float m_fY = 0.04f;
    private float m_fJumpY = 0.1f;

	public LevelInfo()
	{
	}
    
    void OnGUI()
    {

    }
};

[Serializable]
public class FixedData
{
    /// <summary>
    /// One entry per level, all filled by the constructor.
    /// </summary>
    public LevelInfo[] m_aoLevelInfos = new LevelInfo[ Scenes.m_iLevels ];

	public FixedData()
	{
		for( int i=0; i<Scenes.m_iLevels; i++ ) {
			m_aoLevelInfos[ i ] = new LevelInfo();
		}
	}
}
