/*
 * Stores and reads byte files under the app's persistent data folder, laid out as
 * folder/name.bytes. Writes create the folder first and log failures instead of throwing them.
 * haveFile tests for a file by trying to open it. loadFile returns a WWW request for a file URL,
 * which the caller must wait on before reading its data.
 */
using UnityEngine;
using System;
using System.IO;

namespace LorveRo {
	public class XQADFile
	{
		static XQADFile _instance;
		private string dataPath;
		public XQADFile()
		{
			dataPath = Application.persistentDataPath;
		}
		public static XQADFile instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new XQADFile();
				}
				return _instance;
			}
		}
		private void createPath(string name)
		{
			// Parts are joined with "/", so a folder named "ads" becomes persistentDataPath/ads.
			string path = dataPath +"/"+name;
			Debug.Log("sPath = "+path);
			if(!Directory.Exists(path))
			{
				Debug.LogError("Don't have sPath = "+path);
				Directory.CreateDirectory(path);
			}
		}
		private void deletePath(string name)
		{
			string path = dataPath +"/"+name;
			if(Directory.Exists(path))
			{
				Directory.Delete(path,true);
			}
		}
		public void createFile(string foldad,string adtype,byte[] byteArray)
		{
			try{
				createPath(foldad);
				string type_path = dataPath +"/"+foldad+"/";
				Debug.Log("XML path = "+type_path+adtype+".bytes");
				File.WriteAllBytes(type_path+adtype+".bytes",byteArray);
			}catch(Exception ex){
				Debug.LogError("ex = "+ex);
			}
		}
		public void createFile(string foldad,string adtype,string text)
		{
			try{
				// Text becomes bytes through the platform's default encoding, so a reader must
				// decode it with that same encoding.
				byte[] byteArray = System.Text.Encoding.Default.GetBytes(text);            
				
				createPath(foldad);
				string type_path = dataPath +"/"+foldad+"/";
				Debug.Log("XML path = "+type_path+adtype+".bytes");
				File.WriteAllBytes(type_path+adtype+".bytes",byteArray);
			}catch(Exception ex){
				Debug.LogError("ex = "+ex);
			}
		}
		public bool haveFile(string foldad,string adtype)
		{
			StreamReader sr = null;
			try
			{
				// Any failure to open, such as a missing folder or file, yields false; a
				// successful open is closed right away.
				sr = File.OpenText(dataPath+"/"+foldad+"/"+adtype+".bytes");
			}catch(Exception ex){
				Debug.Log("haveXML Exception = "+ex.Message);
				if(sr!=null)
				{
					sr.Close();
				}
				return false;
			}
			sr.Close();
			return true;
		}
		
		//返回
		public WWW loadFile(string foldad,string adtype)
		{
			// Creating the folder here means a missing directory never stops the load; a missing
			// file appears as an error on the returned request.
			createPath(foldad);
			string type_path = dataPath +"/"+foldad+"/";
			Debug.Log("bytes path = "+type_path+adtype+".bytes");
			WWW www = new WWW ("file:///" + type_path+adtype+".bytes");
			return www;
		}
	}
}
