using UnityEngine;
using System.Xml;

/// <summary>
/// Xml读取类
/// </summary>

namespace Assets.scripts.com.sellelio.pk.manager{

	/// <summary>
	/// Every load replaces the shared static document, so a document returned earlier is not the
	/// one held afterwards.
	/// </summary>
	class XMLManager {


		public static string BasePath;

		public static string sss;

		static XmlDocument xmlDoc = null;

		//加载Resource文件
		public static XmlDocument loadXML(string fileName)
		{
			xmlDoc = new XmlDocument ();

			// Only the part before the first dot is used as the Resources path, e.g. "cfg.xml"
			// loads "cfg".
			string[] files = fileName.Split('.');//去掉.xml文件类型

			string xmlText = Resources.Load(files[0]).ToString();

			xmlDoc.LoadXml(xmlText);

			return xmlDoc;
		}

		//加载PersistentDataPath文件
		public static XmlDocument loadDataPathXML(string fileName)
		{
			xmlDoc = new XmlDocument();
			
			//创建要保存文件 的路径
			string filePath = Application.persistentDataPath + "/"+fileName;
			// A stored copy takes precedence; without one, the resource is loaded and saved there,
			// so later edits persist.
			if(System.IO.File.Exists(filePath))
			{
				//以只读方式打开文件
				System.IO.FileStream stream = System.IO.File.OpenRead (filePath);
				//建立UTF8编码
				System.Text.UTF8Encoding utf8 = new System.Text.UTF8Encoding(true);
					
					//定义一个类似缓存的数组，文件是采用字节传输的
					byte[] buffer = new byte[1024];

					// Bytes are read 1024 at a time; the decoder keeps a multi-byte UTF-8 character
					// that crosses a chunk boundary until its last byte is read.
					System.Text.Decoder decoder = utf8.GetDecoder();
					char[] chars = new char[utf8.GetMaxCharCount(buffer.Length)];
					System.Text.StringBuilder builder = new System.Text.StringBuilder();
					//读取文件到末尾
					int count;
					while((count = stream.Read(buffer,0,buffer.Length))>0)
					{
						builder.Append(chars,0,decoder.GetChars(buffer,0,count,chars,0));
					}
				stream.Close();

				//XML文件以字符串方式加载进来
				xmlDoc.LoadXml(builder.ToString());

			}else{
				string[] files = fileName.Split('.');//去掉.xml文件类型
				string xmlText = Resources.Load(files[0]).ToString();
				xmlDoc.LoadXml(xmlText);
				//创建XML文本
				xmlDoc.Save(filePath);

			}
			return xmlDoc;
		}
	
	}
}
