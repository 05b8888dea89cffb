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
			public bool hasPriorFigure;
			public object priorFigure;
		}

		private readonly List<Watch> watches = new List<Watch>();
		private readonly bool firstEvaluationReportsChange;
		private bool isFirstEvaluation = true;

		/// <summary>
		/// The flag is what the first <see cref="Evaluate"/> returns, since nothing has been read
		/// before it.
		/// </summary>
		public ChangeMonitor(bool firstEvaluationReportsChange) {
			this.firstEvaluationReportsChange = firstEvaluationReportsChange;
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
		/// Reads every watched value and keeps it for the next call. A value's first reading has
		/// nothing to compare with and never counts as a change by itself.
		/// </summary>
		public bool Evaluate() {
			var result = this.isFirstEvaluation && this.firstEvaluationReportsChange;
			foreach (var watch in this.watches) {
				var figure = watch.figure();
				if (watch.hasPriorFigure && watch.hasChanged(figure, watch.priorFigure)) {
					result = true;
				}
				watch.priorFigure = figure;
				watch.hasPriorFigure = true;
			}
			this.isFirstEvaluation = false;
			return result;
		}
	}
}
