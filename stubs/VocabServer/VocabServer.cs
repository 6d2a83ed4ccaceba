// Stand-in for the vocabulary server, not the real one: an ASP.NET Core minimal API bound to
// 127.0.0.1 only, whose replies are computed from what was posted and kept in memory. The login
// endpoint stands for the licence server: it always refuses and never returns a user record.
// The program keeps its own addresses; http_proxy=http://127.0.0.1:PORT sends its requests here.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class VocabServer
{
	public static readonly List<IFormCollection> registrations = new List<IFormCollection>();
	public static readonly Dictionary<string, string> online = new Dictionary<string, string>();
	public static readonly List<IFormCollection> amountReports = new List<IFormCollection>();
	public static readonly List<IFormCollection> scores = new List<IFormCollection>();

	static bool Registered(string field, string value)
	{
		return registrations.Any(r => r[field] == value);
	}

	// Serves on 127.0.0.1:port (0 picks a free port); the address is in the returned app's Urls.
	public static WebApplication Start(int port)
	{
		WebApplicationBuilder builder = WebApplication.CreateBuilder();
		builder.Logging.ClearProviders();
		WebApplication app = builder.Build();
		app.Urls.Add("http://127.0.0.1:" + port);
		Reply(app, "/VQScore/getdatetime.php", form => DateTime.Now.ToString("yyyyMMdd HHmmss"));
		Reply(app, "/testing/loginget3rd.php", form => Registered("xemail", form["email"]) ? "-1" : "-5");
		Reply(app, "/testing/regsave.php", form =>
		{
			if (Registered("xemail", form["xemail"]) || Registered("permit_ID", form["permit_ID"])) return "-1";
			registrations.Add(form);
			return "1";
		});
		Reply(app, "/testing/loginOnline.php", form => { online[form["email"]] = form["online"]; return "1"; });
		Reply(app, "/VQScore/amtdiffsave.php", form => { amountReports.Add(form); return "1"; });
		Reply(app, "/VQScore/nzs-scoresave.php", form =>
		{
			if (!Registered("permit_ID", form["permit_ID"])) return "-1";
			scores.Add(form);
			return "1";
		});
		app.Start();
		return app;
	}

	static void Reply(WebApplication app, string path, Func<IFormCollection, string> reply)
	{
		app.MapPost(path, async (HttpRequest request) =>
		{
			IFormCollection form = await request.ReadFormAsync();
			lock (registrations) return reply(form);
		});
	}

	public static void Main(string[] args)
	{
		WebApplication app = Start(args.Length > 0 ? int.Parse(args[0]) : 5080);
		Console.WriteLine("vocabulary server stand-in on " + app.Urls.First());
		app.WaitForShutdown();
	}
}
