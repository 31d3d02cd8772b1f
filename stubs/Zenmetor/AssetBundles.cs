// Stands in for the maker's asset-bundle library (Zenmetor.AssetBundles): an index of assets read
// from a file:// URL (any other URL fails: there is no network here), and Load(asset path), which
// gives the listed file as a TextAsset.
//
// Index file format: the first line is the build tag; each further non-empty line is
// "<asset path>=<file path relative to the index file>", e.g.
//   Assets/Configs/XML/Configuration.xml=../../XML/Configuration.xml
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Zenmetor.AssetBundles
{
	public static class AssetBundles
	{
		static readonly Dictionary<string, IndexInfo> indexes = new Dictionary<string, IndexInfo>();

		/// <summary>One index per list of URLs; the query part of a URL is ignored.</summary>
		public static IndexInfo GetOrCreateIndex(string[] urls)
		{
			string key = string.Join("\n", Array.ConvertAll(urls, IndexInfo.WithoutQuery));
			IndexInfo index;
			if (!indexes.TryGetValue(key, out index))
			{
				index = new IndexInfo(urls);
				indexes[key] = index;
			}
			return index;
		}

		/// <summary>The asset at that path in a loaded index, as a TextAsset; null if none lists it.</summary>
		public static UnityEngine.Object Load(string path)
		{
			foreach (IndexInfo index in indexes.Values)
			{
				string file = index.FileOf(path);
				if (file != null)
				{
					return new TextAsset(File.ReadAllBytes(file));
				}
			}
			return null;
		}
	}

	public class IndexInfo
	{
		public enum State
		{
			NotLoaded,
			Succeeded,
			Failed
		}

		/// <summary>Handed to onDownloadingFailed: the listener gives up (Fail).</summary>
		public class Resolver
		{
			readonly IndexInfo index;

			internal Resolver(IndexInfo index)
			{
				this.index = index;
			}

			public void Fail()
			{
				index.state = State.Failed;
			}
		}

		readonly string[] urls;
		readonly Dictionary<string, string> files = new Dictionary<string, string>();

		public State state { get; private set; }
		public string BuildTag { get; private set; }
		public event Action<Resolver> onDownloadingFailed;

		internal IndexInfo(string[] urls)
		{
			this.urls = urls;
		}

		internal static string WithoutQuery(string url)
		{
			int query = url.IndexOf('?');
			return query < 0 ? url : url.Substring(0, query);
		}

		internal string FileOf(string assetPath)
		{
			string file;
			return state == State.Succeeded && files.TryGetValue(assetPath, out file) ? file : null;
		}

		/// <summary>Reads the index from the first URL that loads; when none does, raises onDownloadingFailed.</summary>
		public void LoadFromCacheOrDownload()
		{
			foreach (string url in urls)
			{
				Uri uri;
				if (Uri.TryCreate(WithoutQuery(url), UriKind.Absolute, out uri) && uri.IsFile && File.Exists(uri.LocalPath))
				{
					Read(uri.LocalPath);
					return;
				}
				Debug.LogError("AssetBundles: cannot load index " + url);
			}
			state = State.NotLoaded;
			if (onDownloadingFailed != null)
			{
				onDownloadingFailed(new Resolver(this));
			}
		}

		void Read(string indexPath)
		{
			string folder = Path.GetDirectoryName(indexPath);
			string[] lines = File.ReadAllLines(indexPath);
			files.Clear();
			BuildTag = lines.Length > 0 ? lines[0].Trim() : string.Empty;
			for (int i = 1; i < lines.Length; i++)
			{
				int split = lines[i].IndexOf('=');
				if (split > 0)
				{
					files[lines[i].Substring(0, split).Trim()] = Path.GetFullPath(Path.Combine(folder, lines[i].Substring(split + 1).Trim()));
				}
			}
			state = State.Succeeded;
		}
	}
}
