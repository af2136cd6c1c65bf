/*
 * Prints a fixed ASCII-art logo to the console; Main calls it once before the title banner.
 */
using System;

namespace IPv4_v4
{
    internal class MainMenu
    {
        public static void WriteLogo()
        {
            // The verbatim string keeps the line breaks as written, and its leading newline puts a
            // blank line above the art.
            string logo = @"
 ██▓ ██▓███     ▄▄▄█████▓ ▒█████   ▒█████   ██▓    
▓██▒▓██░  ██▒   ▓  ██▒ ▓▒▒██▒  ██▒▒██▒  ██▒▓██▒    
▒██▒▓██░ ██▓▒   ▒ ▓██░ ▒░▒██░  ██▒▒██░  ██▒▒██░    
░██░▒██▄█▓▒ ▒   ░ ▓██▓ ░ ▒██   ██░▒██   ██░▒██░    
░██░▒██▒ ░  ░     ▒██▒ ░ ░ ████▓▒░░ ████▓▒░░██████▒
░▓  ▒▓▒░ ░  ░     ▒ ░░   ░ ▒░▒░▒░ ░ ▒░▒░▒░ ░ ▒░▓  ░
 ▒ ░░▒ ░            ░      ░ ▒ ▒░   ░ ▒ ▒░ ░ ░ ▒  ░
 ▒ ░░░            ░      ░ ░ ░ ▒  ░ ░ ░ ▒    ░ ░   
 ░                           ░ ░      ░ ░      ░  ░
";
            Console.WriteLine(logo);
        }
    }
}
