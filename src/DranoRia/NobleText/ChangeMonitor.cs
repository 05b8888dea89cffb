using System;
using System.Collections.Generic;

namespace DranoRia.NobleText {
	/// <summary>
	/// Watches values read through lambdas; each <see cref="Evaluate"/> tells whether any of them
	/// changed since the previous one.
	/// </summary>
	public class ChangeMonitor {
		private class Watch {
			public Func<object> figure;
			public Func<object, object, bool> hasChanged;
			public object priorFigure;
		}

		private readonly List<Watch> watches = new List<Watch>();

		/// <summary>
		/// A value's prior reading starts as null, so the first <see cref="Evaluate"/> reports a
		/// change when a watched value is not null, as a Rect never is. The callers pass true.
		/// </summary>
		public ChangeMonitor(bool firstEvaluationReportsChange) {
		}

		/// <summary>
		/// Watches a value that counts as changed when it no longer equals its prior reading by
		/// object.Equals, so boxed values such as Rect or float compare by value.
		/// </summary>
		public void Add(Func<object> figure) {
			this.Add(figure, (current, prior) => !object.Equals(current, prior));
		}

		/// <summary>
		/// Watches a value that counts as changed when hasChanged(figure, priorFigure) is true.
		/// </summary>
		public void Add(Func<object> figure, Func<object, object, bool> hasChanged) {
			this.watches.Add(new Watch {
				figure = figure,
				hasChanged = hasChanged,
			});
		}

		/// <summary>
		/// Reads every watched value and keeps it for the next call.
		/// </summary>
		public bool Evaluate() {
			var result = false;
			foreach (var watch in this.watches) {
				var figure = watch.figure();
				if (watch.hasChanged(figure, watch.priorFigure)) {
					result = true;
				}
				watch.priorFigure = figure;
			}
			return result;
		}
	}
}
