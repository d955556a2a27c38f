/*
 * Holds the effects that draw onto or filter the 80×25 grid, each changing the passed array in
 * place and returning it so calls can chain. Shapes test a scaled squared distance to a center,
 * and the three ball effects pulse with the beat length Program.Takt. Hehu keeps a static counter
 * across calls, so its position depends on every earlier call, including those from other time
 * windows. Scaler works from a copy so that its reads see the frame as it was before the call.
 */
using System;

namespace Weltevik.Scene
{
    public static class Scene
    {
        /// <summary>
        ///     Paints filled in circle which gets onto grow onto the screen.
        /// </summary>
        /// <param name="frame">2d array of chars</param>
        /// <param name="elapsed">deltatime</param>
        /// <returns></returns>
        public static char[,] Ball(this char[,] frame, TimeSpan elapsed)
        {
            // The 0.5 weight on the horizontal term makes the shape an ellipse whose horizontal
            // half-width is √2 times its vertical half-height.
            double j = 40;
            double i = 12.5;
            for (int x = 0; x < 80; x++)
            {
                for (int y = 0; y < 25; y++)
                {
                    double distance = (x - j) * (x - j) * 0.5 + (y - i) * (y - i);
                    // At the start of a beat t % 0.46 = 0, giving a limit of 50/5 + 40 = 50 (about
                    // 10 columns by 7 rows); near the end 0.46² × 1000 = 211.6, giving −161.6/5 +
                    // 40 ≈ 7.7, so the ball shrinks across each beat and jumps back at the next.
                    double distancefinal = 50 - Math.Pow(elapsed.TotalSeconds % Program.Takt, 2) * 1000;
                    if (distance < distancefinal / 5 + 40)
                        frame[x ,y] = '█';
                }
            }
            return frame;
        }

        /// <summary>
        /// Cool 3D drawing of a circle
        /// </summary>
        /// <param name="frame"></param>
        /// <param name="elapsed"></param>
        /// <returns></returns>
        public static char[,] CoolBall(this char[,] frame, TimeSpan elapsed)
        {
            double j = 40;
            double i = 12.5;
            for (int x = 0; x < 80; x++)
            {
                for (int y = 0; y < 25; y++)
                {
                    double distance = (x - j) * (x - j) * 0.5 + (y - i) * (y - i);
                    double angle = Math.Atan2(x - j, y - i);
                    double distancefinal = 50 - Math.Pow(elapsed.TotalSeconds % Program.Takt, 2) * 1000;
                    // The pulse term runs from 50 down to about −161.6, and the angle term adds up
                    // to ±100, so the outline bulges and dents by direction and can vanish in some
                    // directions; cos(t/2) slowly rescales the angle, changing the lobe pattern
                    // over time.
                    if (distance < distancefinal + Math.Sin(Math.Tan(Math.Cos(elapsed.TotalSeconds/2) * 3 * angle)) * 100)
                        frame[x, y] = '█';
                }
            }
            return frame;
        }

        /// <summary>
        /// Paints two circles
        /// </summary>
        /// <param name="frame"></param>
        /// <param name="elapsed"></param>
        /// <returns></returns>
        public static char[,] DoubleBall(this char[,] frame, TimeSpan elapsed)
        {
            // The centers are 40 columns apart and each half-width is at most 10, so the two balls
            // never touch.
            double j = 20;
            double i = 12.5;
            double k = 60;
            double l = 12.5;
            for (int x = 0; x < 80; x++)
            {
                for (int y = 0; y < 25; y++)
                {
                    double distance = (x - j) * (x - j) * 0.5 + (y - i) * (y - i);
                    double distancefinal = 50 - Math.Pow(elapsed.TotalSeconds % Program.Takt, 2) * 1000;
                    if (distance < distancefinal / 5 + 40)
                        frame[x, y] = '█';

                    double distance2 = (x - k) * (x - k) * 0.5 + (y - l) * (y - l);
                    if (distance2 < distancefinal / 5 + 40)
                        frame[x, y] = '█';
                }
            }
            return frame;
        }

        /// <summary>
        /// Flasher effect;
        /// </summary>
        /// <param name="frame">Takes frame</param>
        /// <param name="elapsed">deltatime</param>
        /// <returns></returns>
        public static char[,] Flimmer(this char[,] frame, TimeSpan elapsed)
        {
            // t^2.5 grows faster than t, so the on/off switching speeds up: at t = 1 the value is
            // 1.3 and the frame is cleared, at t = 2 it is about 7.35 and the frame is kept.
            if (Math.Pow(elapsed.TotalSeconds, 2.5) * 1.3 % 10 < 5)
                for (int x = 0; x < 80; x++)
                    for (int y = 0; y < 25; y++)
                        frame[x,y] = ' ';

            return frame;
        }
        /// <summary>
        /// Wavy shit 2d
        /// </summary>
        /// <param name="frame"></param>
        /// <param name="elapsed"></param>
        /// <returns></returns>
        public static char[,] Flygel(this char[,] frame,TimeSpan elapsed)
        {
            // The center moves on an ellipse between columns 25 and 55 and rows 6.5 and 18.5, one
            // circuit every 2π seconds.
            double j = 40 - Math.Sin(elapsed.TotalSeconds) * 15;
            double i = 12.5 - Math.Cos(elapsed.TotalSeconds) * 6;
            for (int x = 0; x < 80; x++)
            {
                for (int y = 0; y < 25; y++)
                {
                    double distance = (x - j) * (x - j) * 0.5 + (y - i) * (y - i);
                    double angle = Math.Atan2(x - j, y - i);
                    double distancefinal = 50 - Math.Pow(elapsed.TotalSeconds % Program.Takt, 2) * 1000;
                    // Math.Tan has poles, so for some angles the limit becomes very large or very
                    // negative, producing spikes that reach the screen edges or cut gaps.
                    if (distance < distancefinal + Math.Tan(Math.Cos(elapsed.TotalSeconds) * 3 * angle) * 100)
                        frame[x, y] = '▀';
                }
            }
            return frame;
        }

        /// <summary>
        /// Vibration effect based on delta
        /// </summary>
        /// <param name="frame"></param>
        /// <param name="delta"></param>
        /// <returns></returns>
        public static char[,] Scaler(this char[,] frame, TimeSpan delta)
        {
            // The sine is in [-3, 3], so the % 10 never changes it, and offset starts in [-2, 4].
            double swing = Math.Sin(delta.TotalMilliseconds / 100) * 3 % 10;
            // Reads come from the copy, so characters written earlier in this call are not smeared
            // a second time.
            char[,] copies = Program.CopyShit(frame);
            // Columns 0–1 and rows 0–1 are never used as sources.
            for (int i = 79; i >= 2; i--)
            {
                for (int j = 24; j >= 2; j--)
                {
                    if (copies[i, j] != ' ')
                    {
                        // With swing 1.5 the offset starts at 2.5, so the character is written at
                        // i+2 and then i+1 before the truncated value reaches 0; a negative swing
                        // smears to the left the same way.
                        double offset = 1 + swing;
                        while ((int)offset != 0)
                        {
                            if (i + offset >= 0 && i + offset <= 79) {
                                // Only the vertical stretch with a nonzero integer part of offset is
                                // written, and the while loop walks offset toward zero.
                                frame[i + (int)offset, j] = copies[i, j];
                            }
                            if (offset > 0)
                                offset--;
                            else offset++;
                        }

                    }
                }
            }
            return frame;
        }
        /// <summary>
        /// Shadow filter
        /// </summary>
        /// <param name="frame"></param>
        /// <returns></returns>
        public static char[,] Shadow(this char[,] frame)
        {
            // Working from the bottom-right corner means the two up-left cells read for each cell
            // have not been changed yet in this pass.
            for (int i = 79; i >= 2; i--)
            {
                for (int j = 24; j >= 2; j--)
                {
                    if (i >= 2 && j >= 2)
                    if (frame[i-2, j-2] != ' ' &&frame[i-1,j-1] == ' ')
                    {
                        // A cell just past an edge that runs down and to the right has its code
                        // raised by 10, so a space becomes '*'.
                        frame[i, j] += (char)10;
                    }
                }
            }
            return frame;
        }

        


        /// <summary>
        /// Never reset, so the word keeps its position between frames and across time windows.
        /// </summary>
        private static double count;

        /// <summary>
        /// HEHULJAH FLYING COW!!
        /// </summary>
        /// <param name="frame"></param>
        /// <param name="delta"></param>
        /// <returns></returns>
        public static char[,] Hehu(this char[,] frame, TimeSpan delta)
        {
            // Takt × 0.25 = 0.115, so the counter advances on every call made in roughly the last
            // 0.12 s of each beat (t % 0.46 > 0.339).
            if (Math.Pow(delta.TotalSeconds % Program.Takt, 2) > Program.Takt * 0.25) count++;

            char o = '█';
            char _ = ' ';

            // The first index is used as the column, so this 16×7 bitmap is drawn 16 columns wide
            // and 7 rows tall.
            char[,] word =
            {
                {_,_,_,_,_,_,_},
                {_,o,o,o,o,o,_},
                {_,_,_,o,_,_,_},
                {_,o,o,o,o,o,_},
                {_,_,_,_,_,_,_},
                {_,o,o,o,o,o,_},
                {_,o,_,o,_,o,_},
                {_,_,_,_,_,_,_},
                {_,o,o,o,o,o,_},
                {_,_,_,o,_,_,_},
                {_,o,o,o,o,o,_},
                {_,_,_,_,_,_,_},
                {_,o,o,o,o,o,_},
                {_,_,_,_,_,o,_},
                {_,o,o,o,o,o,_},
                {_,_,_,_,_,_,_}
               
            };
            for (int i = 0; i < word.GetLength(0); i++)
            {
                for (int j = 0; j < word.GetLength(1); j++)
                {
                    if (word[i, j] != ' ')
                    {
                        // While the word fits it shifts right by count; once a column passes 79 it
                        // wraps modulo 80 and that part also moves down by count modulo 25.
                        var wrappedX = (i + (int)count) % 80;
                        var wrappedY = (j + (int)count) % 25;
                        if (i + count > 79)
                        {
                          
                            frame[wrappedX, wrappedY] = word[i, j];

                        } else frame[i + (int)count, j] = word[i, j];
                        
                    }
                }
            }
            return frame;
        }
        /// <summary>
        /// Vibrado Effect
        /// </summary>
        /// <param name="frame"></param>
        /// <param name="delta"></param>
        /// <returns></returns>
        public static char[,] Vibrado(this char[,] frame, TimeSpan delta)
        {
            for (int i = 0; i < 80; i++) 
            {
                // Integer division gives 0 at the edges and 4 in the middle, so at column 5 it is
                // 35/10 = 3.
                var amplitude = (40 - Math.Abs(i - 40))/10;
                // The millisecond fraction lies in [0, 1), so row values stay within 12.5 ± 4 and
                // truncate to rows 8–16.
                var row = Math.Cos(i) * (delta.TotalMilliseconds % 1) * amplitude + 12.5;
                frame[i, (int)row] = '-';
            }
            return frame;
        }

    }

    
}
