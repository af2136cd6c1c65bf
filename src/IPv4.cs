/*
 * Looks up where IP addresses are located, typed one at a time at the console, and prints the
 * country, region and city for each. Main prints the logo and a centred banner, then loops: it
 * reads an address, awaits GetGeoInfoFromIP, and asks whether to search again. Each lookup sends
 * one GET to the ip-api.com JSON endpoint with its own HttpClient. Failures are printed rather
 * than thrown, so the loop carries on after a bad lookup.
 */
using IPv4_v4;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Threading.Tasks;

class IPv4
{
    static async Task Main(string[] args)
    {
        MainMenu.WriteLogo();

        string title = "IPTool by Zentrix";
        int width = Console.WindowWidth;
        // Centres the title by splitting the leftover width. For example, width 80 and a
        // 17-character title give (80 - 17) / 2 = 31 spaces.
        int spaces = (width - title.Length) / 2;
        Console.WriteLine(new string('=', width));
        Console.WriteLine(new string(' ', spaces) + title);
        Console.WriteLine(new string('=', width) + "\n");
        Console.ResetColor();

        bool repeat = true;

        while (repeat)
        {
            Console.ForegroundColor = ConsoleColor.DarkRed;
            Console.Write("Adresse IP : ");
            Console.ResetColor();
            string ipAddress = Console.ReadLine();
            // The exit check ignores case, so "EXIT" also quits, and so does the end of the input.
            if (ipAddress == null || ipAddress.ToLower() == "exit")
            {
                repeat = false;
                Console.WriteLine("\n              :)");
                break;
            }
            else
            { 
            

            // The lookup is awaited, so the follow-up question appears only after the result or
            // error has been printed.
            await GetGeoInfoFromIP(ipAddress);

            Console.WriteLine("\nVoulez-vous effectuer une nouvelle recherche ? (O/N) ");
            string response = Console.ReadLine()?.ToUpper();
            // The answer is upper-cased first, so "o" and "O" both continue. Any other answer, or
            // the end of the input, ends the loop.
            repeat = response == "O";
            }
            

        }
    }

    static async Task GetGeoInfoFromIP(string ipAddress)
    {
        string url = $"http://ip-api.com/json/{ipAddress}";

        using (HttpClient client = new HttpClient())
        {
            try
            {
                HttpResponseMessage response = await client.GetAsync(url);
                // A non-success HTTP status throws here and is reported by the catch below.
                response.EnsureSuccessStatusCode();

                string jsonResponse = await response.Content.ReadAsStringAsync();
                JObject geoInfo = JObject.Parse(jsonResponse);

                // A reply that succeeds at the HTTP level can still have a "status" other than
                // "success", which takes the error branch. If the key is absent, the null access
                // throws and is caught below.
                if (geoInfo["status"].ToString() == "success")
                {
                    Console.ForegroundColor = ConsoleColor.Green;
                    Console.WriteLine("\nInformations de géolocalisation trouvées :");
                    Console.WriteLine("---------------------------------------------");
                    // A missing field yields null, which the interpolation prints as empty text.
                    Console.WriteLine($"Pays      : {geoInfo["country"]}");
                    Console.WriteLine($"Région    : {geoInfo["regionName"]}");
                    Console.WriteLine($"Ville     : {geoInfo["city"]}");
                    Console.WriteLine("---------------------------------------------");
                    Console.ResetColor();
                }
                else
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    Console.WriteLine("Erreur : Impossible de récupérer les informations pour cette adresse IP.");
                    Console.ResetColor();
                }
            }
            catch (Exception ex)
            {
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine("Erreur lors de la requête : " + ex.Message);
                Console.ResetColor();
            }
        }
    }
}
