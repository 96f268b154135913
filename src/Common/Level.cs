/*
 * Holds a level's lock state, stars and last and best results, and turns them to and from one
 * semicolon-separated line. Each result in that line is a dash-separated group ending in a
 * minutes:seconds:milliseconds time.
 */
using System;
using UnityEngine;

namespace Common
{
	public class Level
	{
		public Level(int number)
		{
			Number = number;
			Stars = 0;
			IsLocked = true;
			LastResult = new Result();
			BestResult = new Result();
		}
		
		public int Number { get; private set; }
		
		public int Stars { get; set; }
		
		public bool IsLocked { get; set; }
		
		public Result BestResult { get; set; }

		public Result LastResult { get; set; }

		public string Serialize()
		{
			return string.Format("{0};{1};{2};{3}", IsLocked, Stars, LastResult.Serialize(), BestResult.Serialize());
		}
		
		/// <summary>
		/// Expects at least four fields; a lock or star field that fails to parse leaves false or
		/// 0, while each result string goes through Result.Deserialize.
		/// </summary>
		public void Deserialize(string line)
		{
			string[] data = line.Split(';');
			
			bool isLocked;
			bool.TryParse(data[0], out isLocked);
					
			IsLocked = isLocked;
			
			int stars;
			int.TryParse(data[1], out stars);
			
			Stars = stars;

			LastResult = new Result();
			LastResult.Deserialize(data[2]);

			BestResult = new Result();
			BestResult.Deserialize(data[3]);
		}
				
		public string File
		{
			get
			{
				// Pads the number to three digits, so level 7 gives "level007".
				return string.Format("level{0:D3}", Number);
			}
		}
		
		public override string ToString()
		{
			return string.Format("{0};{1}", IsLocked, Stars);
		}


		public class Result
		{
			public int moves;
			public int points;
			public int stars;
			public TimeSpan timeLeft;

			public string Serialize()
			{
				// Fields go in the order points, moves, stars, then time; 120 points, 8 moves, 2
				// stars and 0:25.500 left gives "120-8-2-0:25:500".
				return string.Format("{0}-{1}-{2}-{3}:{4}:{5}", points, moves, stars, timeLeft.Minutes, timeLeft.Seconds, timeLeft.Milliseconds);
			}

			public void Deserialize(string line)
			{
				string[] data = line.Split('-');

				points = 0; 
				moves = 0; 
				stars = 0; 
				// These defaults, including 30 seconds left, remain when the line doesn't split
				// into exactly four parts or its time into exactly three.
				timeLeft = new TimeSpan(0, 0, 0, 30);

				if (data.Length != 4)
				{
					Debug.LogWarning("[Result] - Deserialize - items not eq 4. Line: " + line);
					return;
				}

				int.TryParse(data[0], out points);

				int.TryParse(data[1], out moves);

				int.TryParse(data[2], out stars);

				string[] time = data[3].Split(':');
				if (time.Length != 3)
				{
					Debug.LogWarning("[Result] - Deserialize - time not eq 3. Line: " + line);
					return;
				}

				int minutes;
				int seconds; 
				int milliseconds;

				int.TryParse(time[0], out minutes);
				int.TryParse(time[1], out seconds);
				int.TryParse(time[2], out milliseconds);


				timeLeft = new TimeSpan(0, 0, minutes, seconds, milliseconds);

			}
		}
	}
}
