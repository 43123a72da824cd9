/*
 * Bundles every save-data section into one object that BinaryFormatter writes to a fixed file
 * under the persistent data path. Save writes a temporary file and then swaps it over the real
 * one. Load reads the file back, runs migrations keyed on the stored version, stamps the current
 * version, and returns null on a missing or unreadable file.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System;

[System.Serializable]
public class SaveDataContainer
{
	public CharacterSaveData characterSaveData;
	public BoatSaveData boatSaveData;
	public PlayerSaveData playerSaveData;
    public LeagueSaveData leagueSaveData;
    public ItemSaveData itemSaveData;
    public TutorialSaveData tutorialSaveData;
    public MonetarizationSaveData monetarizationSaveData;
    public int savedataVersion = 2;
    
	static private string PATH = Application.persistentDataPath + "/dfl_savedata.bin";
	
	public SaveDataContainer()
	{
		characterSaveData = new CharacterSaveData();
		boatSaveData = new BoatSaveData();
		playerSaveData = new PlayerSaveData();
		leagueSaveData = new LeagueSaveData();
        itemSaveData = new ItemSaveData();
        tutorialSaveData = new TutorialSaveData();
        monetarizationSaveData = new MonetarizationSaveData();
    }
    
	/*
	 * Save current save data objects to file in binary format
	 */
	public void Save()
	{                
		try
		{
            string tmpPath = PATH + ".tmp";
			
			using (FileStream fileStreamFC = File.Create(tmpPath))
			{
				BinaryFormatter bf = new BinaryFormatter();
				bf.Serialize(fileStreamFC, this);    			
				// Flush(true) pushes the data to disk before the swap, and the old save is not
				// touched until then, so a write that stops partway leaves the previous save as it
				// was.
				fileStreamFC.Flush(true);
            }

            if (File.Exists(PATH))
			{
				// File.Replace needs an existing destination, which is why a first save takes the
				// Move branch; the null argument keeps no backup copy.
				File.Replace(tmpPath, PATH, null);
			}
			else
			{
				File.Move(tmpPath, PATH);
			}
		}
		catch (Exception e)
		{
			// Failures are only logged, so callers get no signal that the save did not happen.
			Debug.LogException(e);
		}
	}
	
	/*
	 * Load current save data objects from file. Returns null, if save data file does not exist or cannot be read.
	 */
	static public SaveDataContainer Load()
	{
        if (!File.Exists(PATH))
        {
            return null;
        }

        try
        {
            SaveDataContainer sdc = null;
            
            using (FileStream fileStreamFC = new FileStream(PATH, FileMode.Open))
            {
				BinaryFormatter bf = new BinaryFormatter();
				// A file holding another type yields null here, which then throws in
				// HandleSaveGameBugs and ends in the catch that returns null.
				sdc = (bf.Deserialize(fileStreamFC)) as SaveDataContainer;
            }
           
            HandleNewSaveDataObjects(sdc);
            HandleSaveGameBugs(sdc);

            // The migrations above read the stored version, so the stamp must come after them; the
            // next Save writes version 2.
            sdc.savedataVersion = 2; // current savedata version
            return sdc;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        
        return null;
    }

    
    private static void HandleSaveGameBugs(SaveDataContainer sdc)
    {
        if (sdc.itemSaveData != null)
        {
            sdc.playerSaveData.FixSaveGameBug();
        }

        // Only saves from version 0 or below get the cup reset and the weapon-slot check; slots
        // holding non-weapon items are left as they are.
        if (sdc.savedataVersion <= 0)
        {
            // reset finished cup id value for japan league
            if (sdc.leagueSaveData.finishedCupID == CupConfig.CupID.JAPAN)
            {
                sdc.leagueSaveData.finishedCupID = CupConfig.CupID._UNKOWN;
            }

            List<FishingBoxSaveData.SlotData> itemSaveData = sdc.playerSaveData.fishingBox.slotDataList;
            for (int i = 0; i < itemSaveData.Count; i++)
            {
                FishingBoxSaveData.SlotData slotData = itemSaveData[i];

                if (slotData.itemID is WeaponID && (WeaponID)slotData.itemID >= WeaponID._MAX)
                {
                    slotData.itemID = WeaponID._NONE;
                }
            }

        }

        if (sdc.savedataVersion < 2)
        {
            sdc.playerSaveData.ConvertOverallToTotalScore();
        }
    }
    
    private static void HandleNewSaveDataObjects(SaveDataContainer sdc)
    {
    }

    public static byte[] XOR(byte[] bArray)
	{
		byte[] xorArray = new byte[] {
			0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0A
		};

		for (int i = 0; i < bArray.Length; i++)
		{
			// The key repeats every ten bytes and the input array itself is changed; running it
			// twice restores the original bytes.
			bArray[i] ^= xorArray[i % xorArray.Length];
		}

		return bArray;
    }	
}
