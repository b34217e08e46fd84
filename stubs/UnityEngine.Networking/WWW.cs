// Stand-in for Unity's WWW and WWWForm: WWW runs a UnityWebRequest and is yielded until its response is in; WWWForm builds a url-encoded body.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<string> _fields = new List<string>();
        public void AddField(string fieldName, string value) { _fields.Add(WebUtility.UrlEncode(fieldName) + "=" + WebUtility.UrlEncode(value ?? "")); }
        public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", _fields)); } }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest _request;

        public WWW(string url) : this(UnityWebRequest.Get(url)) { }
        WWW(UnityWebRequest request) { _request = request; _request.SendWebRequest(); }

        public string url { get { return _request.url; } }
        public bool isDone { get { return _request.isDone; } }
        public string error { get { return _request.error; } }
        public override bool keepWaiting { get { return !isDone; } }
        public byte[] bytes { get { return isDone && _request.downloadHandler.data != null ? _request.downloadHandler.data : new byte[0]; } }

        public Texture2D texture
        {
            get
            {
                byte[] b = bytes;
                bool png = b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
                // Only the PNG header's width and height are read; no pixels are decoded, unlike
                // Unity.
                Texture2D tex = png ? new Texture2D(BigEndian(b, 16), BigEndian(b, 20)) : new Texture2D(2, 2);
                Uri uri;
                tex.name = Uri.TryCreate(url, UriKind.Absolute, out uri) ? Path.GetFileNameWithoutExtension(uri.AbsolutePath) : "";
                return tex;
            }
        }

        public void Dispose() { _request.Dispose(); }

        static int BigEndian(byte[] b, int i) { return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]; }
    }
}
