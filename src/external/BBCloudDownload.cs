/*
 * Checks a remote store for newer versions of the book files this device should have and downloads
 * them into the documents directory. Start runs the doMultiConfigLoad coroutine, which filters
 * bookConfigSets by the saved language and fetches each remaining book's manifest. For each
 * manifest it asks needToLoadBookWithManifest whether the manifest differs from the copy on disk
 * and has a version above the bundled baseVersion. On the first book that needs loading it shows a
 * cancellable popup and progress bar. It then downloads each queued book in turn, saves the book
 * text and its manifest to paths built by fileNameForSet, and finally reloads the main book.
 * cancelUpdate and the coroutine share the wasCancelled flag.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One downloadable book. bookID is both the server folder name and the source of the language
/// suffix. The last three fields are filled in at run time once the book is known to need loading.
/// </summary>
[Serializable]
public class CloudConfigSet
{
    public string bookID;
    public string bookKey;
    public string bookName;
    public int baseVersion;

    /// <summary>
    /// The fetched manifest text. It names the book file on the server and is saved beside the
    /// book.
    /// </summary>
    public string manifest;
    public string manifestFilename;
    public string bookFilename;
}

public class BBCloudDownload : MonoBehaviour
{   

    public string configURL = "http://bookstore.example/config/mercuryMouseStoreConfig.json";    
    public string bookURL = "http://bookstore.example/books/";

    /// <summary>
    /// Candidate books. Only those matching the saved language are checked.
    /// </summary>
    public CloudConfigSet[] bookConfigSets;
    
    bool isAlreadyLoading = false;
    /// <summary>
    /// Set by cancelUpdate from the popup button. The coroutine reads it after each book download.
    /// </summary>
    bool wasCancelled = false;  

    public GameObject progressObject;
    public GameObject progressBar;
    public GameObject bigBlackThing;
    public UILabel statusLabel;
    public Vector3 panelPosition;
      
    /// <summary>
    /// Starts the check only when no load is flagged, the network is reachable and the
    /// configuration allows cloud downloads. Otherwise it leaves just an empty status label.
    /// </summary>
    void Start()
    {                 
        if(statusLabel != null)
        {
            statusLabel.text = string.Empty;
        }
       
        if(isAlreadyLoading)
        {
            return;
        }            
        
        //check network connectivity
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }
        
        //check the config value
        if (!BBConfigManager.instance.allowCloudDownload)
        {
            return;
        }

        Debug.Log("START CLOUD DOWNLOAD CHECK");        
        StartCoroutine(doMultiConfigLoad());
    }
    
    /// <summary>
    /// Runs in two passes. The first fetches every manifest and queues the books that need loading.
    /// The second downloads the queued books one after another, so a failure in the second pass
    /// leaves earlier books saved.
    /// </summary>
    IEnumerator doMultiConfigLoad()
    {
        List<CloudConfigSet> localizedBooks = new List<CloudConfigSet>();
        List<CloudConfigSet> booksThatNeedLoading = new List<CloudConfigSet>(); 
        
        bool didShowNotice = false;
            
        // The same preference key is read again in fileNameForSet, so manifests and files use one
        // language.
        string language = PlayerPrefs.GetString("au.com.privivel.language", "en");
           
        Debug.Log("language >" + language + "<");
        
        foreach (CloudConfigSet configSet in bookConfigSets)
        {  
             //filter to only the localized books in the list that we need
             string[] tokens = configSet.bookID.Split('.');
             
             // For "en", IDs whose last dot-separated token has two letters are taken as
             // translations and skipped: "book.fr" is dropped and "book.main" is kept. For any
             // other language only an exact suffix match such as "book.fr" for "fr" is kept.
             if (language == "en")
             {
                 // 2 letter as suffix
                 if (tokens[tokens.Length - 1].Length == 2)
                 {
                     continue;
                 }
                 localizedBooks.Add(configSet);
             }
             else
             {
                 if (tokens[tokens.Length - 1] == language)
                 {
                     localizedBooks.Add(configSet);
                 }
             }
        }
        
        // A saved override ID is checked after the filter, whatever its suffix. Its empty bookKey
        // makes fileNameForSet fall back to "MainBook", and its baseVersion stays 0.
        if(PlayerPrefs.GetString("mainbookOverrideBookID",string.Empty) != string.Empty)
        {
            CloudConfigSet overrideSet = new CloudConfigSet();
            overrideSet.bookID = PlayerPrefs.GetString("mainbookOverrideBookID",string.Empty);
            overrideSet.bookName = "MainBook";
            overrideSet.bookKey = string.Empty; 
            localizedBooks.Add(overrideSet);
        }
        
        
        for(int i =0; i<localizedBooks.Count; i++)
        {   
            bool didBail = false;
            string URL = manifestURL(localizedBooks[i]);
            // The tick count makes each request URL unique, so a cached copy of an older manifest
            // is not returned.
            WWW www = new WWW(URL + "?p=" + DateTime.UtcNow.Ticks); 
                       
            int watchdog = 0;
            // Polls every 0.2 s. After 81 polls, roughly 16 seconds, it gives up on this manifest.
            while (!www.isDone && !didBail) {
                Debug.Log("trying to load manifest for " + localizedBooks[i].bookID);
                watchdog++; 
                if(watchdog>80)
                {
                    Debug.Log("taking too long.. bailing");                    
                    isAlreadyLoading = false; 
                    didBail = true;
                }
                yield return new WaitForSeconds(0.2f);
            }   
         
            
            // Breaking skips the remaining books, but any book already queued is still downloaded
            // below.
            if(didBail)
            {
                break; 
            }
             
            
            // A manifest error stops the whole check, and nothing is downloaded.
            if(www.error!=null)
            {
                Debug.Log("Error loading mainfest file:" + www.error);
                statusLabel.text = "ERROR Could not load mainfest file: " + URL;
                isAlreadyLoading = false; 
                yield break;
            }
            
            if(needToLoadBookWithManifest(www.text, localizedBooks[i]))
            {
                if(!didShowNotice)
                {
                    // If the scene has only just loaded, it waits 0.1 s before the popup is
                    // raised.
                    if(Time.timeSinceLevelLoad < 0.15f) 
                    {
                        yield return new WaitForSeconds(0.1f);
                    }   
                    popupDownloadNotice();
                    
                    // Shrinks the bar to nearly empty before any download progress is drawn.
                    Vector3 progressScale = progressObject.transform.localScale;
                    progressScale.x = 0.01f;
                    progressObject.transform.localScale = progressScale;
                    didShowNotice = true;
                }
                
                // The manifest is only written to disk after its book has been saved.
                localizedBooks[i].manifest = www.text;
                localizedBooks[i].manifestFilename = fileNameForSet(localizedBooks[i],"_manifest.txt");
                localizedBooks[i].bookFilename = fileNameForSet(localizedBooks[i],"_external.txt");
                
                booksThatNeedLoading.Add(localizedBooks[i]);
                
                PlayerPrefs.SetString("BBCloudDownloadVersion", localizedBooks[i].bookID);
         
                yield return null;
            }
        }
        
        // didShowNotice is true exactly when at least one book was queued. This also keeps the
        // division below from using a count of zero.
        if(!didShowNotice)
        {
            yield break; 
        }
        
        
        // Each book gets an equal share of the bar. With two books each share is 0.5, so the
        // second book at 40% downloaded shows 0.4 × 0.5 + 0.5 = 0.7, or 70 percent.
        float progressPerBook = 1.0f/booksThatNeedLoading.Count;
        float previousProgress = 0.0f;
        foreach (CloudConfigSet configSet in booksThatNeedLoading)
        {   
            // The manifest text is used as the file name inside the book's folder on the server.
            string bookJSONURL = bookURL + configSet.bookID + "/" + configSet.manifest; 
            Debug.Log("try book URL: " + bookJSONURL);
            
            WWW wwwBook = new WWW(bookJSONURL);
                                  
            while (!wwwBook.isDone) {
                if(progressObject != null) {
                    Vector3 progressScale = progressObject.transform.localScale;
                    progressScale.x = wwwBook.progress * progressPerBook + previousProgress;
                    progressObject.transform.localScale = progressScale;
                    progressObject.BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
                } 
                
                int percent = (int) ((wwwBook.progress * progressPerBook + previousProgress) * 100);
                statusLabel.text = BBConfigManager.instance.stringForKey("update status") + percent;        
                yield return new WaitForSeconds(0.1f);
            }      
            
            // The flag is checked only once the current request is done, so a cancel takes effect
            // between books.
            if(wasCancelled)
            {
                isAlreadyLoading = false; 
                yield break;
            }
            
            // On failure the overlay is hidden at once and the progress bar closes a second later.
            if(wwwBook.error!=null)
            {
                Debug.Log("Error loading book file:" + wwwBook.error);
                statusLabel.text = "Error. Try again later.";
                isAlreadyLoading = false; 
                bigBlackThing.SetActive(false);
                Invoke("closeProgressBar",1.0f);
                yield break;
            }
            
            previousProgress = previousProgress + progressPerBook; 
                       
            Debug.Log("loaded book! " + configSet.bookID);
            
            Debug.Log("saving book to persistent storage: " + configSet.bookFilename);
            BBSystemHelper.saveStringToFile(wwwBook.text, configSet.bookFilename);
            
            // The manifest is written after the book. A later run therefore sees a matching
            // manifest, and skips the download, only if the book itself was saved.
            BBSystemHelper.saveStringToFile(configSet.manifest, configSet.manifestFilename);
            
            BBGameController.clearCache();
            
        }
        
        // Runs only after every queued book has been saved.
        BBGameController.reloadMainBook();        
        statusLabel.text =BBConfigManager.instance.stringForKey("update completed");
        
        BBUIPopupPanel.sharedPopupPanel.unpop();
        
        isAlreadyLoading = false; 
        
        progressObject.transform.localScale = Vector3.one;
        progressObject.BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
                
        bigBlackThing.SetActive(false);
        Invoke("closeProgressBar",1.0f);        
    }
    
    /// <summary>
    /// The version is the text before the first underscore, so "12_main.txt" gives 12. Text with no
    /// underscore is parsed whole.
    /// </summary>
    public int versionWithManifest(string manifest)
    {
        string[] tokens = manifest.Split('_');
        int version = BBSystemHelper.intFromHashObject(tokens[0]);
        return version;
    }
   
    /// <summary>
    /// Returns true only when the fetched manifest differs from the saved one and its version
    /// exceeds baseVersion. With a saved "3_a" and baseVersion 3, a fetched "4_b" gives true and a
    /// fetched "3_b" gives false.
    /// </summary>
    public bool needToLoadBookWithManifest(string manifest, CloudConfigSet configSet)
    { 
        string filename = fileNameForSet(configSet, "_manifest.txt");

        string manifestOnDisk = BBSystemHelper.stringWithContentsOfFile(filename);
        
        if(manifestOnDisk == manifest)
        {
            return false;
        }
        
        int manifestVersion = versionWithManifest(manifest);
        int baseVersion = configSet.baseVersion;
        
        if (manifestVersion <= baseVersion)
        {
            return false;
        }


        return true;
    }
    
    /// <summary>
    /// Uses the localized name from bookKey, falling back to bookName when that lookup is null or
    /// empty. The name gets a language prefix unless the language is "en". With "fr" and "MainBook"
    /// the path is documents/fr_MainBook plus externalFileCode plus the suffix.
    /// </summary>
    public string fileNameForSet(CloudConfigSet configSet,string suffix)
    {   
        string bookName = BBConfigManager.instance.stringForKey(configSet.bookKey);
        
        if(bookName == null || bookName.Length == 0)
        {
            bookName = configSet.bookName;
        }

        string docPath = BBSystemHelper.documentsDirectory();          
        
        string language = PlayerPrefs.GetString("au.com.privivel.language", "en");
        if (language != "en")
        {
            bookName = language + "_" + bookName;
        }
        
         
        string filename = docPath + "/" + bookName + BBConfigManager.instance.externalFileCode + suffix;
        return filename;
    }
    
    public string manifestURL(CloudConfigSet configSet)
    {
        string bookID = configSet.bookID;
        string URL = bookURL + bookID + "/manifest.txt";        
        return URL;
    }
    
    public void closeProgressBar()
    {
        progressBar.SetActive(false);
    }
    
    /// <summary>
    /// The popup's single button calls cancelUpdate on this object. The status starts at the
    /// "update status" text followed by 0.
    /// </summary>
    public void popupDownloadNotice()
    {
        BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("update popup"));   
                
        BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
        BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("update cancel"));
        BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "cancelUpdate", gameObject);
            
        BBUIPopupPanel.sharedPopupPanel.showPopup();
       
        progressBar.SetActive(true);
        bigBlackThing.SetActive(true);
        statusLabel.text = BBConfigManager.instance.stringForKey("update status") + "0";
    }
    
    /// <summary>
    /// Only hides the UI and raises the flag. The running request continues until the coroutine
    /// next checks wasCancelled.
    /// </summary>
    public void cancelUpdate()
    {
        progressBar.SetActive(false);
        bigBlackThing.SetActive(false);
        wasCancelled = true;
    }
} // end class
