// Stands in for the GarneTec REST server and the geocoding service: answers from a JSON data file.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace GarneTec.Server
{
    public static class ServerHost
    {
        private const double RadiusMiles = 25;
        private const int MaxResults = 200;

        private record Login(string UserName, string Password);
        private record NameQuery(string SearchString);
        private record Point(string Latitude, string Longitude);
        private record AreaQuery(string CustomerId);

        /// <summary>
        /// Starts the server on <paramref name="url"/> ("http://127.0.0.1:0" takes a free port; the bound
        /// address is then in app.Urls), answering from <paramref name="dataFile"/> or the data.json beside it.
        /// </summary>
        public static async Task<WebApplication> StartAsync(string url, string dataFile = null)
        {
            var data = JsonNode.Parse(File.ReadAllText(dataFile ?? Path.Combine(AppContext.BaseDirectory, "data.json")));
            var offenders = data["offenders"].AsArray().Select(o => o.AsObject()).ToList();
            var users = data["users"].AsArray().Select(u => u.AsObject()).ToList();
            var places = data["places"].AsArray().Select(p => p.AsObject()).ToList();
            var tokens = new ConcurrentDictionary<string, bool>();

            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls(url);
            var app = builder.Build();

            string Issue()
            {
                var token = Guid.NewGuid().ToString("N");
                tokens[token] = true;
                return token;
            }

            bool Authorized(HttpRequest request)
            {
                var header = request.Headers.Authorization.ToString();
                return header.StartsWith("Bearer ") && tokens.ContainsKey(header.Substring(7));
            }

            IResult List(HttpRequest request, Func<object> list) =>
                Authorized(request) ? Results.Ok(new { result = new { isOk = true, loginResponseListModel = list() } }) : Results.Unauthorized();

            object Nearby(Point point)
            {
                double lat = Number(point.Latitude).Value, lng = Number(point.Longitude).Value;
                var near = offenders
                    .Select(o => (offender: o, lat: Number((string)o["latitude"]), lng: Number((string)o["longitude"])))
                    .Where(o => o.lat != null && o.lng != null)
                    .Select(o =>
                    {
                        var n = o.offender.DeepClone().AsObject();
                        n["latitude"] = o.lat;
                        n["longitude"] = o.lng;
                        n["distance"] = Math.Round(Miles(lat, lng, o.lat.Value, o.lng.Value), 2);
                        return n;
                    })
                    .Where(n => (double)n["distance"] <= RadiusMiles)
                    .OrderBy(n => (double)n["distance"])
                    .Take(MaxResults);
                return new { responseListModel = near.ToList() };
            }

            app.MapPost("/auth/login", (Login login) =>
            {
                var ok = users.Any(u => string.Equals((string)u["userName"], login.UserName, StringComparison.OrdinalIgnoreCase) && (string)u["password"] == login.Password);
                return new { result = ok
                    ? new { responseResult = true, responseMessage = (string)null, token = Issue() }
                    : new { responseResult = false, responseMessage = "Invalid user name or password.", token = (string)null } };
            });
            app.MapPost("/auth/public", () => new { result = new { responseResult = true, responseMessage = (string)null, token = Issue() } });
            app.MapPost("/searchByName", (HttpRequest request, NameQuery query) => List(request, () =>
            {
                var words = Words(query.SearchString);
                return new { responseListModel = offenders.Where(o => words.All(((string)o["name"] ?? "").ToLowerInvariant().Contains)).ToList() };
            }));
            app.MapPost("/searchByProximity", (HttpRequest request, Point point) => List(request, () => Nearby(point)));
            app.MapPost("/getMonitoringResults", (HttpRequest request, Point point) => List(request, () => Nearby(point)));
            app.MapPost("/getMonitoringAreas", (HttpRequest request, AreaQuery query) => List(request, () =>
                users.FirstOrDefault(u => string.Equals((string)u["userName"], query.CustomerId, StringComparison.OrdinalIgnoreCase))?["areas"]?.DeepClone() ?? new JsonArray()));
            app.MapGet("/maps/api/geocode/json", (string address) =>
            {
                // Matches only the names in the places list that hold every word of the address,
                // and needs no key, where the Google Geocoding API resolves any address and
                // refuses requests without an API key.
                var words = Words(address);
                var results = places.Where(p => words.All(((string)p["name"]).ToLowerInvariant().Contains))
                    .Select(p => new { formatted_address = (string)p["name"], geometry = new { location = new { lat = (double)p["lat"], lng = (double)p["lng"] } } })
                    .ToList();
                return new { results, status = results.Count > 0 ? "OK" : "ZERO_RESULTS" };
            });

            await app.StartAsync();
            return app;
        }

        private static double? Number(string text) =>
            double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : null;

        private static string[] Words(string text) =>
            (text ?? "").ToLowerInvariant().Split(new[] { ' ', ',', '+' }, StringSplitOptions.RemoveEmptyEntries);

        private static double Miles(double lat1, double lng1, double lat2, double lng2)
        {
            double Rad(double degrees) => degrees * Math.PI / 180;
            var a = Math.Pow(Math.Sin(Rad(lat2 - lat1) / 2), 2) + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Pow(Math.Sin(Rad(lng2 - lng1) / 2), 2);
            return 3958.8 * 2 * Math.Asin(Math.Sqrt(a));
        }
    }
}
