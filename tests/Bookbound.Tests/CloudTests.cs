/*
 * Runs the cloud book update against a local server. FolderServer serves a folder over HTTP on a
 * free loopback port from a background task and records each requested path. The test class writes
 * a newer edition of the sample book, with section 900 added, into that folder, along with a
 * manifest naming it. startUpdate opens the main menu and starts the download, and runUntil pumps
 * frames until a condition holds. The tests then check which paths were fetched, what was written
 * to the documents directory and what the status label says.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// a folder served over HTTP on 127.0.0.1, as the book server serves its books
sealed class FolderServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly string folder;
	public readonly string url;
	/// <summary>
	/// filled by the serve task and read from the test thread, so each access inside FolderServer
	/// takes its lock.
	/// </summary>
	public readonly List<string> requested = new List<string>();

	public FolderServer(string folder)
	{
		this.folder = folder;
		url = "http://127.0.0.1:" + freePort() + "/";
		listener.Prefixes.Add(url);
		listener.Start();
		Task.Run(serve);
	}

	public static int freePort()
	{
		// port 0 asks the system for any free loopback port; the probe stops at once so the
		// listener can bind that port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	async Task serve()
	{
		while (true)
		{
			HttpListenerContext context;
			// closing the listener in Dispose makes GetContextAsync throw, which ends the loop and
			// the task.
			try { context = await listener.GetContextAsync(); } catch (Exception) { return; }
			string path = context.Request.Url.AbsolutePath;
			lock (requested) requested.Add(path);
			// a request for "/sample.book/manifest.txt" reads folder/sample.book/manifest.txt; a
			// file that is not there gets a 404.
			string file = Path.Combine(folder, path.TrimStart('/'));
			if (File.Exists(file))
			{
				byte[] body = File.ReadAllBytes(file);
				context.Response.ContentLength64 = body.Length;
				context.Response.OutputStream.Write(body, 0, body.Length);
			}
			else context.Response.StatusCode = 404;
			context.Response.Close();
		}
	}

	public bool served(string path) { lock (requested) return requested.Contains(path); }

	public void Dispose() { listener.Close(); }
}

public class CloudTests : BookboundTest
{
	/// <summary>
	/// the leading 2 is what the update compares with the base version of 1.
	/// </summary>
	const string manifest = "2_SampleBook.txt";
	readonly string served;

	public CloudTests()
	{
		// the server holds a newer edition of the sample book, with a section 900 added
		served = Path.Combine(folder, "server");
		Directory.CreateDirectory(Path.Combine(served, "sample.book"));
		Hashtable book = (Hashtable)BBJSONParser.JsonDecode(File.ReadAllText(Path.Combine(Resources.folder, "GAML/SampleBook.txt")));
		book["section_900"] = BBJSONParser.JsonDecode("[{\"type\": \"text\", \"value\": \"The new edition.\"}]");
		((Hashtable)book["map"])["900"] = "900";
		File.WriteAllText(Path.Combine(served, "sample.book", manifest), BBJSONParser.JsonEncode(book));
		// manifest.txt holds only the name of the book file to fetch.
		File.WriteAllText(Path.Combine(served, "sample.book", "manifest.txt"), manifest);
	}

	static string docs { get { return BBSystemHelper.documentsDirectory(); } }

	// the main menu with the cloud update switched on for the sample book
	BBCloudDownload startUpdate(string bookURL)
	{
		load("MainMenu");
		BBConfigManager.instance.allowCloudDownload = true;
		return PlatformScenes.cloudDownload(bookURL, new CloudConfigSet { bookID = "sample.book", bookKey = "gamebookPrefix", bookName = "SampleBook", baseVersion = 1 });
	}

	// frames run while the download goes on in the background
	static void runUntil(Func<bool> done)
	{
		Stopwatch watch = Stopwatch.StartNew();
		// gives up after 20 seconds; the short sleep lets the server task and the download run
		// between frames.
		while (!done() && watch.Elapsed.TotalSeconds < 20) { UnityHost.Frame(); Thread.Sleep(5); }
	}

	[Fact]
	public void ANewerManifestDownloadsTheBookAndReloadsIt()
	{
		using (FolderServer server = new FolderServer(served))
		{
			BBCloudDownload cloud = startUpdate(server.url);
			runUntil(() => cloud.statusLabel.text == "The book is up to date.");

			Assert.True(server.served("/sample.book/" + manifest));
			Assert.Equal("sample.book", PlayerPrefs.GetString("BBCloudDownloadVersion"));
			// the manifest name is kept on disk, and a matching name there is what stops the next
			// update from fetching the book.
			Assert.Equal(manifest, File.ReadAllText(docs + "SampleBook00_manifest.txt"));
			Assert.True(File.Exists(docs + "SampleBook00_external.txt"));
			Assert.NotNull(BBGameController.bookWithName("SampleBook").sectionTokensWithID(900));
			Assert.False(popup.popupRoot.activeSelf);
			// the progress bar hides once a second has passed.
			UnityHost.RunFor(1.1f);
			Assert.False(cloud.progressBar.activeSelf);
		}
	}

	[Fact]
	public void AManifestAlreadyOnDiskOrNotAboveTheBaseVersionDownloadsNothing()
	{
		using (FolderServer server = new FolderServer(served))
		{
			// a manifest already on disk that matches the served one means only manifest.txt is
			// fetched.
			File.WriteAllText(docs + "SampleBook00_manifest.txt", manifest);
			startUpdate(server.url);
			runUntil(() => server.served("/sample.book/manifest.txt"));
			UnityHost.RunFor(1f);
			Assert.False(server.served("/sample.book/" + manifest));

			File.Delete(docs + "SampleBook00_manifest.txt");
			// a manifest numbered 1 is not above the base version, so nothing beyond manifest.txt
			// is requested and nothing is written.
			File.WriteAllText(Path.Combine(served, "sample.book", "manifest.txt"), "1_SampleBook.txt");
			server.requested.Clear();
			startUpdate(server.url);
			runUntil(() => server.served("/sample.book/manifest.txt"));
			UnityHost.RunFor(1f);
			Assert.Equal(new[] { "/sample.book/manifest.txt" }, server.requested.ToArray());
			Assert.False(File.Exists(docs + "SampleBook00_external.txt"));
			Assert.False(popup.popupRoot.activeSelf);
		}
	}

	[Fact]
	public void AMissingServerShowsTheErrorStatus()
	{
		// a free port with nothing listening makes the manifest request fail.
		string url = "http://127.0.0.1:" + FolderServer.freePort() + "/";
		BBCloudDownload cloud = startUpdate(url);
		runUntil(() => cloud.statusLabel.text != "");
		Assert.Equal("ERROR Could not load mainfest file: " + url + "sample.book/manifest.txt", cloud.statusLabel.text);
	}
}
