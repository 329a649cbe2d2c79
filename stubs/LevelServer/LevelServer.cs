// Stand-in for the game's community level server: on loopback, serves levels/<code>.txt and levels/topbest.txt
// from a folder (404 for a file it does not hold) and takes the uploader_simple.php upload into that folder.
using System;
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class LevelServer
{
	// LevelServer [port] [folder]; else env LEVEL_SERVER_PORT (8765) and LEVEL_SERVER_DIR (./levels).
	public static void Main(string[] args)
	{
		int port = int.Parse(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("LEVEL_SERVER_PORT") ?? "8765");
		string folder = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("LEVEL_SERVER_DIR") ?? "levels";
		WebApplication app = Start(port, folder);
		Console.WriteLine("level server " + string.Join(" ", app.Urls) + " serving " + Path.GetFullPath(folder));
		app.WaitForShutdown();
	}

	// Port 0 takes a free port; the address is in Urls.
	public static WebApplication Start(int port, string folder)
	{
		Directory.CreateDirectory(folder);
		WebApplicationBuilder b = WebApplication.CreateSlimBuilder();
		b.Logging.ClearProviders();
		b.WebHost.UseUrls("http://127.0.0.1:" + port);
		WebApplication app = b.Build();
		app.MapGet("/levels/{name}", (string name) => {
			string f = Path.GetFullPath(Path.Combine(folder, Path.GetFileName(name)));
			return File.Exists(f) ? Results.File(f, "text/plain") : Results.NotFound();
		});
		app.MapPost("/uploader_simple.php", async (HttpRequest r) => {
			IFormFile file = (await r.ReadFormAsync()).Files["file"];
			if (file == null) return Results.BadRequest();
			using (FileStream s = File.Create(Path.Combine(folder, Path.GetFileName(file.FileName)))) await file.CopyToAsync(s);
			return Results.Text("ok");
		});
		app.Start();
		return app;
	}
}
