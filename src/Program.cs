/*
 * Plays a sound file and renders a timed sequence of text-mode effects into an 80×25 character
 * grid for one minute. Each loop pass reads the stopwatch, chooses an effect chain for the current
 * time window, applies it to a fresh blank grid and writes the grid to the console. Effects are
 * extension methods that take and return the same grid, so they chain left to right, and later
 * effects draw over earlier ones. Each pass sleeps for whatever is left of about 16 ms, and the
 * program ends after 60 seconds or on any key press.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Media;
using Weltevik.Scene;
using System.Text;

namespace Weltevik
{
    static class Program
    {
        static char[,] screen = new char[80, 25];

        /// <summary>
        ///  Cleans screen
        /// </summary>
        static char[,] CleanScreen
        {
            get
            {
                // Each read allocates a new grid, so every frame's chain starts from spaces; the
                // first index is the column (0–79), the second the row (0–24).
                var frame = new char[80, 25];
                for (int i = 0; i < 80; i++)
                {
                    for (int j = 0; j < 25; j++)
                    {
                        frame[i, j] = ' ';
                    }
                }
              
                return frame;
            }
        }

        static void Main(string[] args)
        {
            Console.CursorVisible = false;
            Console.ForegroundColor = ConsoleColor.Magenta;

            // The whole timeline is measured against this stopwatch, so every time window below is
            // relative to program start.
            Stopwatch sw = Stopwatch.StartNew();

            TimeSpan capTime = TimeSpan.FromMilliseconds(16);

            // The relative path is resolved against the working directory; Play returns at once
            // and the sound continues while the loop runs.
            var player = new SoundPlayer("birdiecarl.wav");
            player.Load();
            player.Play();

            var running = true;
            while (running)
            {
                // Any pending key ends the program by returning from Main; the key itself is never
                // read.
                if (Console.KeyAvailable) return;
                double seconds = sw.Elapsed.TotalSeconds;
                // Times only this pass, so the sleep below makes up the rest of the 16 ms budget.
                var sb = Stopwatch.StartNew();

                if (seconds < 15.4)
                {
                    // With a fixed 3 s, Hehu sees 3 % 0.46 = 0.24 and 0.24² = 0.0576, which is
                    // under its 0.115 threshold, so the word does not move here; Flimmer gets a
                    // negative time during the first second, Math.Pow yields NaN and the frame is
                    // never blanked then.
                    Draw(CleanScreen.Hehu(TimeSpan.FromSeconds(3)).Flimmer(sw.Elapsed - TimeSpan.FromSeconds(1)));
                }
                else if (seconds < 18.4)
                {
                    Draw(CleanScreen.Vibrado(sw.Elapsed));
                }
                else if (seconds < 22.1)
                {
                    Draw(CleanScreen.Ball(sw.Elapsed));
                }
                else if (seconds < 25.75)
                {
                    Draw(CleanScreen.DoubleBall(sw.Elapsed));
                }
                else if (seconds < 31.3)
                {
                    Draw(CleanScreen.DoubleBall(sw.Elapsed).Hehu(sw.Elapsed));
                }
                else if (seconds < 40.4)
                {
                    Draw(CleanScreen.CoolBall(sw.Elapsed).Hehu(sw.Elapsed));
                }
                else if (seconds < 46.9)
                {
                    Draw(CleanScreen.CoolBall(sw.Elapsed).Shadow().Hehu(sw.Elapsed));
                }
                else if (seconds < 50.3)
                {
                    Draw(CleanScreen.Flygel(sw.Elapsed).Shadow());
                }
                else if (seconds < 53.5)
                {
                    // The negated time puts the second shape's center at the column mirrored about
                    // 40 and at the same row, because sine is odd and cosine is even.
                    Draw(CleanScreen.Flygel(sw.Elapsed).Flygel(-sw.Elapsed).Shadow());
                }
                else if (seconds < 55.4)
                {
                    Draw(CleanScreen.Flygel(sw.Elapsed).Shadow());
                }
                else if (seconds < 57.5)
                {
                    Draw(CleanScreen.Vibrado(sw.Elapsed));
                }
                else if (seconds < 60)
                {
                    // A plain blank frame fills the last seconds; from 60 s on the loop ends and
                    // the sound is stopped.
                    Draw(CleanScreen);
                }
                else running = false;

                // If drawing took 16 ms or more, no sleep happens and the next frame starts at
                // once.
                if (sb.Elapsed < capTime)
                    Thread.Sleep(capTime - sb.Elapsed);
            }
            player.Stop();
            
        }
        /// <summary>
        /// Saves frame to file
        /// </summary>
        /// <param name="frame"></param>
        static void Save(char[,] frame)
        {
            // Writes rows top to bottom with a line break after column 79, unlike Draw, which adds
            // no breaks.
            StringBuilder sb = new StringBuilder();
            for (int y = 0; y < 25; y++)
            {
                for (int x = 0; x < 80; x++)
                {
                    sb.Append(frame[x,y]);
                    if (x == 79) sb.AppendLine();
                }
            }
            File.WriteAllText("C:\\test.txt", sb.ToString());
        }

        /// <summary>
        ///  Raw draw
        /// </summary>
        /// <param name="frame">takes a 2d array</param>
        static void Draw(char[,] frame)
        {
            Console.Clear();
            // Appending stops once the length reaches the capacity of 1999, so only 1999 of the
            // 2000 cells are written and the bottom-right cell is left out; no line breaks are
            // added, so rows line up only when the console is 80 columns wide.
            StringBuilder sb = new StringBuilder(1999);
            for (int y = 0; y < 25; y++)
            {
                for (int x = 0; x < 80; x++)
                {
                    if (sb.Length != sb.Capacity)
                        sb.Append(frame[x,y]);
                }
            }
            Console.Write(sb);
        }
        /// <summary>
        /// Copies whole 2d array to new one
        /// </summary>
        /// <param name="frame"></param>
        /// <returns></returns>
        public static char[,] CopyShit(this char[,] frame)
        {
            // Copies only the first 80×25 cells; a smaller array throws IndexOutOfRangeException.
            char[,] copy = new char[80, 25];
            for (int i = 0; i < 80; i++)
            {
                for (int j = 0; j < 25; j++)
                {
                    copy[i, j] = frame[i, j];
                }
            }
            return copy;
        }
        /// <summary>
        /// Beat length in seconds
        /// </summary>
        public static double Takt = 0.46;
    }
}
