/*
 * Saves the UpgradeManager's bought upgrades as an Upgrades root with one upgrade element per
 * purchase, each holding name, level and type children, which is the layout XMLreader parses.
 * setUpgradeManager must be called first; the object survives scene loads.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using static Enumerators;

public class XMLwritter : MonoBehaviour {

    private XmlWriter       writer;
    private List<Upgrade>   upgradesToWrite;
	private UpgradeManager 	manager;

    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
    }

	//set upgrade manager
	public void setUpgradeManager(UpgradeManager man)
	{
		manager = man;
	}
	
    //write upgrades to file
    public void WriteUpgradesToFile()
	{
		upgradesToWrite = manager.GetBoughtUpgrades();
		
		// With nothing bought the file is not touched, so an earlier save stays on disk.
		if(upgradesToWrite.Count != 0)
		{
			// Creates or overwrites the whole file on each save.
			writer = XmlWriter.Create(Application.persistentDataPath + "/upgrades.xml");

			Debug.Log(Application.persistentDataPath + "/upgrades.xml");
				
			writer.WriteStartDocument();
        	writer.WriteStartElement("Upgrades");
			
			for(int i = 0; i < upgradesToWrite.Count; i++)
			{	
				writer.WriteStartElement("upgrade");
				writer.WriteElementString("name", upgradesToWrite[i].GetName());
				writer.WriteElementString("level", upgradesToWrite[i].GetLevel().ToString());
				writer.WriteElementString("type", upgradesToWrite[i].GetType().ToString());
				writer.WriteEndElement();
			}
			
			writer.WriteEndElement();
			writer.WriteEndDocument();
			writer.Flush();
			writer.Close();
		}
	}
}
