/*
 * Loads every JPEG in the thumbnails folder into memory on a background worker that starts as soon
 * as the manager is constructed. Each bitmap is keyed by its lowercased file name with the
 * cover-thumbnail suffix removed. Callers poll LoadComplete and then look bitmaps up with Get,
 * which returns null for any key not found.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using WellaVia.UI;

namespace WellaVia.Console
{
	public class ThumbnailManager
	{
		#region variables

		private volatile bool loadComplete;
		private bool loadError;
		private BackgroundWorker backgroundWorkerLoad = new BackgroundWorker();
		private ImageList imageList;
		private Dictionary<string, Bitmap> bitmapDictionary = new Dictionary<string,Bitmap>();

		#endregion variables

		#region constructor
		public ThumbnailManager()
		{
			imageList = new ImageList();
			imageList.ImageSize = new Size(130, 130);
			imageList.ColorDepth = ColorDepth.Depth32Bit;

			backgroundWorkerLoad.DoWork += new DoWorkEventHandler(backgroundWorkerLoad_DoWork);
			backgroundWorkerLoad.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorkerLoad_RunWorkerCompleted);
			backgroundWorkerLoad.RunWorkerAsync();
		}
		#endregion constructor

		public bool LoadComplete
		{
			get
			{
				return loadComplete;
			}
		}

		public Bitmap Get(string key)
		{
			// Lowercasing matches the lowercased keys stored by the loader, so lookups ignore
			// case; a null key throws here.
			key = key.ToLower();
			if (bitmapDictionary.ContainsKey(key))
			{
				return bitmapDictionary[key];
			}
			return null;
		}

		#region event handlers

		private void backgroundWorkerLoad_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				// Load a bitmap for each thumbnail file found
				DirectoryInfo directoryInfo = new DirectoryInfo(RuntimeInformation.ThumbnailsPath);
				FileInfo[] fileInfoArray = directoryInfo.GetFiles("*.jpg");
				foreach (FileInfo fileInfo in fileInfoArray)
				{
					string name = fileInfo.Name.ToLower();
					// For example, Rome_Cover_Thumbnail.jpg becomes the key rome.
					name = name.Replace("_cover_thumbnail.jpg", string.Empty);

					Bitmap bitmap = new Bitmap(fileInfo.FullName);
					// Reading a pixel makes a corrupt or smaller-than-11-pixel image throw inside
					// the try, which stops the loop at that file and reports false.
					bitmap.GetPixel(10, 10);
					bitmapDictionary.Add(name, bitmap);
				}
				e.Result = true;
			}
			catch (Exception)
			{
				e.Result = false;
			}
		}

		private void backgroundWorkerLoad_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// DoWork sets Result to true or false on every path, so this cast never meets null.
			loadComplete = true;
			loadError = !(bool)e.Result;
		}
		#endregion event handlers
	}
}
