/*
 * Checks the scene drawing extensions on char[,] frames. Each test draws onto a fresh space-filled
 * 80 by 25 frame, indexed [x, y], at chosen times, then probes cells or counts characters. Shadow,
 * Flimmer and Scaler act on a frame that is already drawn. Hehu keeps its column between calls, so
 * its test reads the current column first and then moves it with later calls.
 */
using System;
using System.Linq;
using Weltevik.Scene;
using Xunit;

namespace Weltevik.Tests
{
    public class SceneTests
    {
        /// <summary>
        /// The HEHU word's five drawn rows; its first and last rows are blank.
        /// </summary>
        internal static readonly string[] HehuRows = { " █ █ ██ █ █ █ █ ", " █ █ █  █ █ █ █ ", " ███ ██ ███ █ █ ", " █ █ █  █ █ █ █ ", " █ █ ██ █ █ ███ " };

        /// <summary>
        /// Tests compare cells against ' ', so every one of the 80 columns by 25 rows starts as a
        /// space; x is the first index.
        /// </summary>
        static char[,] Blank()
        {
            var frame = new char[80, 25];
            for (int x = 0; x < 80; x++)
                for (int y = 0; y < 25; y++)
                    frame[x, y] = ' ';
            return frame;
        }

        /// <summary>
        /// Cast&lt;char&gt; walks all 2000 cells of the two-dimensional array, so this counts one
        /// character over the whole frame.
        /// </summary>
        static int Count(char[,] frame, char cell) => frame.Cast<char>().Count(c => c == cell);

        [Fact]
        public void BallIsADiscAtTheCentreThatPulsesOnTheBeat()
        {
            // 0 s is on the beat and 0.45 s is late in a 0.46 s beat, so the on-beat disc must
            // fill more cells.
            var onBeat = Blank().Ball(TimeSpan.Zero);
            var lateInBeat = Blank().Ball(TimeSpan.FromSeconds(0.45));
            Assert.Equal('█', lateInBeat[40, 12]);
            Assert.Equal(' ', onBeat[0, 0]);
            Assert.Equal(' ', onBeat[79, 24]);
            Assert.True(Count(onBeat, '█') > Count(lateInBeat, '█'));
        }

        [Fact]
        public void DoubleBallDrawsTwoDiscsApart()
        {
            var frame = Blank().DoubleBall(TimeSpan.Zero);
            Assert.Equal('█', frame[20, 12]);
            Assert.Equal('█', frame[60, 12]);
            // Column 40 lies between the two discs, so it must stay blank in every row.
            for (int y = 0; y < 25; y++)
                Assert.Equal(' ', frame[40, y]);
        }

        [Fact]
        public void CoolBallIsARaggedBlobThatChangesShapeWithTime()
        {
            // 4.7 s is ten beats after 0.1 s, so only the shape term differs between the two.
            var first = Blank().CoolBall(TimeSpan.FromSeconds(0.1));
            var later = Blank().CoolBall(TimeSpan.FromSeconds(4.7));
            Assert.True(Count(first, '█') > 0);
            // Every drawn cell must lie inside the ellipse around (40, 12.5) with a half-width of
            // about 17 columns (square root of 300) and a half-height of about 12 rows (square
            // root of 150).
            for (int x = 0; x < 80; x++)
                for (int y = 0; y < 25; y++)
                    if (first[x, y] != ' ')
                        Assert.True((x - 40) * (x - 40) * 0.5 + (y - 12.5) * (y - 12.5) < 150);
            Assert.False(first.Cast<char>().SequenceEqual(later.Cast<char>()));
        }

        [Fact]
        public void FlygelCentreMovesAroundTheEllipse()
        {
            var top = Blank().Flygel(TimeSpan.Zero);
            // π/2 seconds is a quarter turn in radians, which moves the marker from the top point
            // (40, 6) to the left point (25, 12).
            var left = Blank().Flygel(TimeSpan.FromSeconds(Math.PI / 2));
            Assert.Equal('▀', top[40, 6]);
            Assert.Equal(' ', top[25, 12]);
            Assert.Equal('▀', left[25, 12]);
            Assert.Equal(' ', left[40, 6]);
        }

        /// <summary>
        /// Frame row 3 holds the word's middle row, which begins with one blank column, so the
        /// first non-space cell is one right of the word's left edge and this returns that edge.
        /// </summary>
        static int WordColumn(char[,] frame)
        {
            int x = 0;
            while (frame[x, 3] == ' ') x++;
            return x - 1;
        }

        [Fact]
        public void HehuMovesLateInTheBeatAndWrapsPastTheRightEdge()
        {
            var frame = Blank().Hehu(TimeSpan.FromSeconds(3));
            int column = WordColumn(frame);
            for (int row = 1; row <= 5; row++)
                Assert.Equal(HehuRows[row - 1], new string(Enumerable.Range(column, 16).Select(x => frame[x, row]).ToArray()));
            // 3 s sits about 0.24 s into the beat, so the column stays; 0.4 s is late in the beat
            // and moves it one column right.
            Assert.Equal(column, WordColumn(Blank().Hehu(TimeSpan.FromSeconds(3))));
            Assert.Equal(column + 1, WordColumn(Blank().Hehu(TimeSpan.FromSeconds(0.4))));

            // Each late-beat call moves the word one column, so the loop leaves it at column 70;
            // for example, from 5 it runs 65 times.
            for (int count = column + 1; count < 70; count++)
                Blank().Hehu(TimeSpan.FromSeconds(0.4));
            var wrapped = Blank().Hehu(TimeSpan.FromSeconds(3));
            // At column 70 the H's left stroke stays at 71, and the U's right stroke wraps to
            // column 84 % 80 with its rows moved down by 70 % 25.
            Assert.Equal('█', wrapped[71, 1]);
            // The U's right stroke is at offset 14 in the word's top row, giving 70 + 14 = 84, and
            // row 1 moved down by 20 lands on row 21.
            Assert.Equal('█', wrapped[4, 21]);
            Assert.Equal(' ', wrapped[4, 1]);
        }

        [Fact]
        public void VibradoDrawsOneDashAColumnNearTheMiddle()
        {
            // Each column must hold exactly one dash within rows 8 to 16, with both edge columns
            // at row 12 and column 40 off it.
            var frame = Blank().Vibrado(TimeSpan.FromTicks(12345678));
            for (int x = 0; x < 80; x++)
            {
                var rows = Enumerable.Range(0, 25).Where(y => frame[x, y] == '-').ToList();
                Assert.Single(rows);
                Assert.InRange(rows[0], 8, 16);
            }
            Assert.Equal('-', frame[0, 12]);
            Assert.Equal('-', frame[79, 12]);
            Assert.Equal(' ', frame[40, 12]);
        }

        [Fact]
        public void ShadowMarksTwoStepsDiagonallyFromAnEdge()
        {
            var frame = Blank();
            frame[10, 10] = '█';
            // Shadow changes the frame in place, because the checks below read frame rather than
            // the return value. A lone filled cell casts one '*' two cells down and right and
            // skips the cell between.
            frame.Shadow();
            Assert.Equal('*', frame[12, 12]);
            Assert.Equal(' ', frame[11, 11]);
            Assert.Equal(1, Count(frame, '*'));

            frame = Blank();
            frame[10, 10] = frame[12, 12] = '█';
            // A shadow that lands on a filled cell shows as '▒' instead of '*'.
            Assert.Equal('▒', frame.Shadow()[12, 12]);

            frame = Blank();
            frame[10, 10] = frame[11, 11] = '█';
            // With its diagonal neighbour filled, (10, 10) casts nothing onto (12, 12).
            Assert.Equal(' ', frame.Shadow()[12, 12]);
        }

        [Fact]
        public void FlimmerBlanksTheFrameOnlyInItsDarkStretches()
        {
            // 1 s falls in a dark stretch, which blanks all 80 × 25 = 2000 cells; at 2 s the ball
            // frame passes through unchanged.
            Assert.Equal(2000, Count(Blank().Ball(TimeSpan.Zero).Flimmer(TimeSpan.FromSeconds(1)), ' '));
            Assert.Equal(Blank().Ball(TimeSpan.Zero).Cast<char>(), Blank().Ball(TimeSpan.Zero).Flimmer(TimeSpan.FromSeconds(2)).Cast<char>());
        }

        [Fact]
        public void ScalerCopiesTheDiscSideways()
        {
            var ball = Blank().Ball(TimeSpan.FromSeconds(0.3));
            var right = Blank().Ball(TimeSpan.FromSeconds(0.3)).Scaler(TimeSpan.Zero);
            var left = Blank().Ball(TimeSpan.FromSeconds(0.3)).Scaler(TimeSpan.FromMilliseconds(500));
            for (int x = 0; x < 80; x++)
                for (int y = 0; y < 25; y++)
                {
                    // At 0 ms each filled cell is copied one column right, and at 500 ms one
                    // column left. The x bounds keep the neighbour index within 0 to 79.
                    Assert.Equal(ball[x, y] == '█' || x > 0 && ball[x - 1, y] == '█' ? '█' : ' ', right[x, y]);
                    Assert.Equal(ball[x, y] == '█' || x < 79 && ball[x + 1, y] == '█' ? '█' : ' ', left[x, y]);
                }
        }
    }
}
