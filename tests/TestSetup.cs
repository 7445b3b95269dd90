using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a new player on a cleared engine, with the SDK stand-ins at their defaults.</summary>
public abstract class GameTest
{
	protected GameTest()
	{
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "test-playerprefs.json");
		PlayerPrefs.DeleteAll();
		Host.Reset();
		GA.events.Clear();
		FB.Logout();
		FB.dialogPosts = false;
		FB.scores.Clear();
		FB.photos.Clear();
		Advertisement.isInitialized = false;
		Advertisement.result = ShowResult.Skipped;
		Application.openedURLs.Clear();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Application.isWebPlayer = Application.isQuitting = false;
		Moga_Input.axes.Clear();
		Moga_Input.UpdateEnable = false;
		AudioListener.volume = 1;
		Screen.width = 640;
		Screen.height = 480;
		GUI.matrix = Matrix4x4.identity;
	}

	/// <summary>Loads the park level and runs its first frame (Awake, OnEnable, Start).</summary>
	protected static Park LoadPark()
	{
		Park park = Park.Load();
		Host.Step();
		return park;
	}

	protected static IDataStore Store => EncryptedDataStore.Instance();
}

/// <summary>A web server on 127.0.0.1 that answers each path with the bytes given for it, or 404.</summary>
public sealed class LocalServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
	public readonly string root;

	public LocalServer()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		root = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		listener.Prefixes.Add(root);
		listener.Start();
		Task.Run(Serve);
	}

	public string Serve(string path, byte[] body) { files[path] = body; return root + path; }

	async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = await listener.GetContextAsync(); } catch (Exception) { return; }
			byte[] body;
			context.Response.StatusCode = files.TryGetValue(context.Request.Url.AbsolutePath.TrimStart('/'), out body) ? 200 : 404;
			if (body != null) context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	/// <summary>Steps frames until the condition holds, waiting on real time for the server's answer.</summary>
	public static void StepUntil(Func<bool> condition)
	{
		for (int i = 0; i < 500 && !condition(); i++) { Host.Step(); System.Threading.Thread.Sleep(10); }
	}

	public void Dispose() => listener.Close();
}
