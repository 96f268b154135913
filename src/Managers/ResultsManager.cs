/*
 * Scores a finished level from its move count and remaining time, and decides whether a new result
 * beats a stored one. The two threshold properties need to be set before GetResult is called.
 */
using Common;

namespace Managers
{
    public class ResultsManager
    {
        public int ThreeStarsMoves { get; set; }
        public int TwoStarsMoves { get; set; }

        public Level.Result GetResult(Level level, System.TimeSpan timeLeft, int moves)
        {
            // Gives 3 stars when moves are at most ThreeStarsMoves, 2 when moves fall between the
            // thresholds, else 1. Example: thresholds 10 and 15 with 12 moves give 2 stars and
            // 2000 points. With 5.25 s left, 525 is added from the total seconds and 25 from the
            // 250 ms component, for 2550.
            var stars = 1;
            if (moves > ThreeStarsMoves && moves <= TwoStarsMoves)
            {
                stars = 2;
            }
            if (moves <= ThreeStarsMoves)
            {
                stars = 3;
            }
            var points = stars * 1000;
            points += (int)(timeLeft.TotalSeconds * 100);
            points += (int)(timeLeft.Milliseconds * 0.1f);

            return new Level.Result() { moves = moves, points = points, stars = stars, timeLeft = timeLeft };
        }

        /// <summary>
        /// Ranks by points first, then by fewer moves, then by more time left; a full tie is not
        /// better.
        /// </summary>
        public bool IsBetter(Level.Result oldResult, Level.Result newResult)
        {
            if (newResult.points > oldResult.points)
            {
                return true;
            }

            if (newResult.points == oldResult.points)
            {
                if (newResult.moves < oldResult.moves)
                {
                    return true;
                }
                if (newResult.moves == oldResult.moves)
                {
                    if (newResult.timeLeft > oldResult.timeLeft)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
