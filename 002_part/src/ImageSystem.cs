/*
 * Fetches profile pictures by URL and caches them as PNG files in a usercache folder under the
 * persistent data path. Each texture goes to Game.UserImage in mode 0 or to Friends.UserImage in
 * mode 1. SetImage and SetFriend build a task whose key names both a PlayerPrefs entry and the
 * cache file. CompareTime reads the stored time for that key and either starts a download or loads
 * the cached file. A successful download writes the file and stores the time, and a key with no
 * file behind it forces a download.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

public class ImageSystem : MonoBehaviour
{
    /// <summary>
    /// ImageTask is a struct, so each coroutine gets its own copy. fid is the cache key, mode picks
    /// the receiver, and size is the text that Save stores under the key.
    /// </summary>
    private struct ImageTask
    {
        public string fid;
        public int pid;
        public string url;
        public string size;

        public int mode;
    }

    private Game mGame;
    private Friends mFriend;

    void Start()
    {
        mGame = Game.instance;
        mFriend = mGame.GetComponent<Friends>();
    }

    public void SetImage(string fid, int pid, string url)
    {
        ImageTask task = new ImageTask();
        task.mode = 0;
        task.fid = "HDfb" + fid;
       
       task.pid = pid;
       task.url = url;

       CompareTime(task);
    }

    public void SetFriend(string fid, int pid, string url)
    {
        ImageTask task = new ImageTask();
        task.mode = 1;
        task.fid = "fb" + fid;

        task.pid = pid;
        task.url = url;

        CompareTime(task);
    }
    
    private IEnumerator GetImage(ImageTask task)
	{
        WWW img = new WWW(task.url);
        // LoadImageIntoTexture replaces the 128x128 contents and size with those of the downloaded
        // image.
        Texture2D t = new Texture2D(128, 128, TextureFormat.RGB24, false);
        yield return img;

        img.LoadImageIntoTexture(t);

        // Only a download without an error is cached, but the texture goes to the receiver either
        // way.
        if (string.IsNullOrEmpty(img.error))
        {
            Save(t, task);
        }

        if (task.mode == 0)
        {
            mGame.UserImage(t, task.pid);
        }
        else
        {
            mFriend.UserImage(t, task.pid);
        }
	}

    private void CompareTime(ImageTask task)
    {
        if (PlayerPrefs.GetString(task.fid, string.Empty) == string.Empty)
        {
            // With no stored value the image is fetched. The current time, written as DateTime
            // binary text, is what Save later stores under the key.
            task.size = DateTime.Now.ToBinary().ToString();
            StartCoroutine("GetImage", task);
        }
        else 
        {
            DateTime storedDate = DateTime.FromBinary
                (Convert.ToInt64(PlayerPrefs.GetString(task.fid)));

            // Cache lifetime in hours is 24 for friends and 120 for mode 0. Example: a picture
            // cached 30 hours ago is fetched again for a friend (30 ≥ 24) but read from disk in
            // mode 0 (30 < 120).
            int h = 24;

            if (task.mode == 0)  // picture
            {
                h = 120;
            }

            if ((DateTime.Now - storedDate).TotalHours >= h)
            {
                task.size = DateTime.Now.ToBinary().ToString();
                StartCoroutine("GetImage", task);
            }
            else
            {
                StartCoroutine("Retrieve", task);
            }
        }
    }

    /// <summary>
    /// Sends a HEAD request to a fixed address and prints the status description and any body text.
    /// </summary>
    public void Compare()
    {
        var request = WebRequest.Create("http://graph.facebook.com/sampleuser/picture?width=320");
        request.Method = "HEAD";
        request.Credentials = CredentialCache.DefaultCredentials;
        using (var response = request.GetResponse())
        {
            print(((HttpWebResponse)response).StatusDescription);
            var stream = response.GetResponseStream();
            using (StreamReader reader = new StreamReader(stream))
            {
                string text = reader.ReadToEnd();
                print(text);
                reader.Close();
            }
            response.Close();
        }
    }

    private IEnumerator CompareSize(ImageTask task)
    {      
        var request = WebRequest.Create(task.url);
        request.Method = "HEAD";
        yield return request;
        using (WebResponse response = request.GetResponse())
        {
            int ContentLength;
            // A missing or non-numeric Content-Length ends the coroutine without any download or
            // load.
            if (int.TryParse(response.Headers.Get("Content-Length"), out ContentLength))
            {
                int curr = int.Parse(PlayerPrefs.GetString(task.fid, "0"));
                task.size = ContentLength.ToString();
                // A length that differs from the stored one, or a stored 0 (the default when no
                // key exists), starts a download; otherwise the cached file is loaded.
                if (curr != ContentLength || curr == 0)
                {
                    StartCoroutine("GetImage", task);
                }
                else
                {
                    StartCoroutine("Retrieve", task);
                }
            }
        }
    }

    private void Save(Texture2D texture, ImageTask task)
    {
        if (!Directory.Exists(Application.persistentDataPath + "/usercache/"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/usercache/");
        }
        byte[] bytes = texture.EncodeToPNG();
        File.WriteAllBytes(Application.persistentDataPath + "/usercache/" + task.fid + ".png", bytes);
        // CompareTime reads this stored text back as a DateTime binary value.
        PlayerPrefs.SetString(task.fid, task.size);
    }

    private void Retrieve(ImageTask task)
    {
        Texture2D t = new Texture2D(128, 128, TextureFormat.RGB24, false);
        if (File.Exists(Application.persistentDataPath + "/usercache/" + task.fid + ".png"))
        {
            t.LoadImage(File.ReadAllBytes(Application.persistentDataPath + "/usercache/" + task.fid + ".png"));

            if (task.mode == 0)
            {
                mGame.UserImage(t, task.pid);
            }
            else
            {
                mFriend.UserImage(t, task.pid);
            }
        }
        else
        {
            // A key with no cached file behind it falls back to a download.
            StartCoroutine("GetImage", task);
        }
    }

    /// <summary>
    /// Unlike the private overload, this writes no PlayerPrefs entry.
    /// </summary>
    public void Save(Texture2D texture, string name)
    {
        if (!Directory.Exists(Application.persistentDataPath + "/usercache/"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/usercache/");
        }
        byte[] bytes = texture.EncodeToPNG();
        File.WriteAllBytes(Application.persistentDataPath + "/usercache/" + name + ".png", bytes);
    }

    public Texture2D Retrieve(string name)
    {
        Texture2D t = new Texture2D(128, 128, TextureFormat.RGB24, false);
        if (File.Exists(Application.persistentDataPath + "/usercache/" + name + ".png"))
        {
            t.LoadImage(File.ReadAllBytes(Application.persistentDataPath + "/usercache/" + name + ".png"));
            return t;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Here name is a full path prefix, not a file under usercache. Returns null when no such PNG
    /// exists.
    /// </summary>
    public Texture2D RetrieveU(string name)
    {
        Texture2D t = new Texture2D(128, 128, TextureFormat.RGB24, false);
        if (File.Exists(name + ".png"))
        {
            t.LoadImage(File.ReadAllBytes(name + ".png"));
            return t;
        }
        else
        {
            return null;
        }
    }
}
