/*
 * Builds a string of every distinct character that appears in the language and note text resources
 * for five languages and writes it to alfabeto.txt. Start runs loadLanguages for each language
 * code, and that reads the main language file and twelve note files through loadcharacters.
 * Characters are appended in the order they are first seen, so the output has no duplicates.
 * guardarAlfabeto then picks a folder by platform and writes the result.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class CreateAlfabeto2TXT : MonoBehaviour {

    string alfabeto = string.Empty;
    string alfabeto_filename = "alfabeto.txt";
    string filepath = string.Empty;
    List<string> characters_final;

    void Start () {
        characters_final = new List<string>();
        
        loadLanguages("es");
        loadLanguages("en");
        loadLanguages("fr");
        loadLanguages("it");
        loadLanguages("de");
        guardarAlfabeto();
    }
	
	void Update () {
    }

    void loadLanguages (string language) {
        loadcharacters("language_"+language);
        loadcharacters("notes/note1_"+language);
        loadcharacters("notes/note2_"+language);
        loadcharacters("notes/note3_"+language);
        loadcharacters("notes/note4_"+language);
        loadcharacters("notes/note5_"+language);
        loadcharacters("notes/note6_"+language);
        loadcharacters("notes/note7_"+language);
        loadcharacters("notes/note8_"+language);
        loadcharacters("notes/note9_"+language);
        loadcharacters("notes/note10_"+language);
        loadcharacters("notes/note11_"+language);
        loadcharacters("notes/note12_"+language);
    }

    /// <summary>
    /// Reads the whole TextAsset named fullname from Resources and appends each character not seen
    /// before; the list is used for the membership check, while the string holds the same
    /// characters in order.
    /// </summary>
    void loadcharacters (string fullname) {
        TextAsset fileasset = new TextAsset();
        fileasset = (TextAsset)Resources.Load(fullname, typeof(TextAsset));
        Stream textStream = new MemoryStream(fileasset.bytes);
        StreamReader fileInformacion = new StreamReader(textStream);
        
        using (StreamReader sr = new StreamReader(textStream)) {
            string line = null;
            line = sr.ReadToEnd();
            char[] characters = line.ToCharArray();
            foreach (char character in characters) {
                string newchar = character.ToString();
                // For example, reading "abca" adds a, b and c once each.
                if (!characters_final.Contains(newchar)) {
                    characters_final.Add(newchar);
                    alfabeto = alfabeto+newchar;
                }
            }
            Debug.Log("alfabeto:"+alfabeto);
        }

        fileInformacion.Close();
    }



    /// <summary>
    /// Android and iPhone players write to the persistent data path; every other platform writes to
    /// a DataPlayer folder beside the data folder.
    /// </summary>
    void checkpath () {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            filepath = Application.persistentDataPath+"/";
        else if (Application.platform == RuntimePlatform.WindowsPlayer)
            filepath = Application.dataPath+"/../DataPlayer/";
        else        
            filepath = Application.dataPath+"/../DataPlayer/";
    }

    void guardarAlfabeto () {
        checkpath();
        string file = filepath+alfabeto_filename;
        // Any existing file at this path is overwritten.
        StreamWriter theWriter = new StreamWriter(file);
        theWriter.Write(alfabeto);
        theWriter.Close();
    }
}
