using System.Collections.Generic;
using UnityEngine;
using System;
using System.Threading;
using System.Diagnostics;

namespace DranoRia.NobleText
{
	/// <summary>
	/// A routine which transforms string of text with markup into arrangement of glyphs and tokens with additional dimensional information,
	/// rendered over pages that fit the <see cref="ReaderText"/> component's bounds.
	/// <para>This layout is asynchronous and the intermedite model positions may continue to shift over the next few ticks.</para>
	/// </summary>
	public static class LayoutEngine
	{
		/// <summary>
		/// Start layout as a threaded operation. Returns a <see cref="State"/> object through which the caller
		/// can observe the current positioning of the glyphs. This object may continue to change as the layout progresses.
		/// </summary>
		public static State Layout(Specifications specs, string content)
		{
			var sourceModel = SourceModel.Parse(content);

			var state = new State
			{
				specs = specs,
				source = sourceModel,
				characterInfoByKey = RequestRelevantCharacters(sourceModel.TextRuns, specs.style),
				target = new IntermediateModel(),
			};

			// Start a thread that invokes LayoutTask
			ThreadPool.QueueUserWorkItem(LayoutTask, state);

			// Return state
			return state;
		}

		/// <summary>
		/// Start layout on the convenience <see cref="ReaderText"/> component. Returns a <see cref="State"/> object through which the caller
		/// can observe the current positioning of the glyphs. This object may continue to change as the layout progresses.
		/// </summary>
		public static State Layout(ReaderText textComponent, string content)
		{
			// Report errors on the current ReaderText component.
			var errors = new List<string>();
			{
				if (textComponent.font == null)
				{
					errors.Add("No font set.");
				}

				var lineHeight = textComponent.lineHeight * textComponent.lineSpacing;

				if (textComponent.bounds.size.y < lineHeight)
				{
					errors.Add("Bounds too short; they need to be at least the height (y) of a text line.");
				}

				// The width check uses the line height as the em: a 20-unit line needs at least 40
				// units of width.
				if (textComponent.bounds.size.x < lineHeight * 2)
				{
					errors.Add("Bounds too narrow; they need to be at least two em wide (x).");
				}
			}

			State state;

			if (errors.Count == 0)
			{
				// Parse the initial text into nice flat text runs with character info and distinct markers.
				var sourceModel = SourceModel.Parse(content);
				var specs = textComponent.DeriveSpecifications();

				state = new State
				{
					specs = specs,
					source = sourceModel,
					characterInfoByKey = RequestRelevantCharacters(sourceModel.TextRuns, specs.style),
					target = new IntermediateModel(),
				};

				// Start a thread that invokes LayoutTask
				ThreadPool.QueueUserWorkItem(LayoutTask, state);
			}
			else
			{
				foreach (var text in errors)
				{
					var composite = string.Format("Reader Text \"{0}\": {1}", textComponent.gameObject.name, text);
					UnityEngine.Debug.LogError(composite);
				}

				state = new State
				{
					specs = textComponent.DeriveSpecifications(),
					target = new IntermediateModel(),
				};

				// The failed state is returned already cancelled, with no source, so nothing is
				// laid out.
				state.Cancel();
			}

			return state;
		}

		static void LayoutTask(object stateObject)
		{
			try
			{
				var timer = new Stopwatch();
				timer.Start();

				var state = (State) stateObject;
				var sourceModel = state.source;
				var target = state.target;
				
				var fontHeight = 0f;
				{
					// Each character adds its lowest and highest y, so the font height is the span
					// across every requested glyph.
					var heights = new float[state.characterInfoByKey.Count * 2];
					var charInfos = state.characterInfoByKey.Values;
					int heightIndex = 0;
					foreach (var characterInfo in charInfos)
					{
						heights[heightIndex++] = characterInfo.minY;
						heights[heightIndex++] = characterInfo.maxY;
					}

					var minHeight = Mathf.Min(heights);
					var maxHeight = Mathf.Max(heights);

					// Compute the default line height in font units from the font's character information.
					fontHeight = Mathf.Abs(maxHeight - minHeight);
				}

				// The local scale is the derived font height scaled to the user's line height specification, if present.
				var localScale = state.specs.lineHeight.HasValue ? state.specs.lineHeight.Value : fontHeight;
				{
					// Translate between font-space and page local-space by scaling relative to the default font height.
					state.fontScaleToLocalScale = localScale / fontHeight;
				}

				// Final text size of the page
				var fontSize = Mathf.Abs(localScale);

				// Compute the metrics for a single tab run.
				var standardTabAdvance = target.tabWidth = state.specs.style.tabWidthEm * fontSize;

				// The space between lines that counts as the well, the "em" space of the font.
				var standardLineAdvance = -localScale * state.specs.style.lineSpacing;

				// Chart out the page bounds
				var boundsMinX = state.specs.bounds.min.x;
				var boundsMaxX = state.specs.bounds.max.x;
				var boundsMaxY = state.specs.bounds.max.y;
				var boundsMinY = state.specs.bounds.min.y;
				var pageWidth = boundsMaxX - boundsMinX;
				var pageHeight = boundsMaxY - boundsMinY;
				var paragraphIndentAdvance = fontSize * state.specs.style.firstLineIndent;

				// An indent wider than half the page could leave too little room for the first
				// word.
				if (paragraphIndentAdvance > pageWidth / 2)
				{
					UnityEngine.Debug.LogWarning("Noble Text LayoutEngine detected first line indentation greater than half the total page width; disabling indentation.");
					paragraphIndentAdvance = 0;
				}

				// Adjust character dimensions to local scale.
				var localCharacterRects = new Dictionary<CharacterKey, Rect>();
				{
					var scalar = state.fontScaleToLocalScale;

					foreach (var kvp in state.characterInfoByKey)
					{
						var cinfo = kvp.Value;

						// Create an object space rect with this character's layout information.
						localCharacterRects[kvp.Key] = new Rect()
						{
							xMin = cinfo.minX * scalar,
							xMax = cinfo.maxX * scalar,
							yMin = cinfo.minY * scalar,
							yMax = cinfo.maxY * scalar
						};
					}
				}

				// Prepare an operating collection, consisting of a flattened array.
				// Each index of this collection has a source character, that can get us back to the markup source for these characters.
				// The text nodes were placed in the array according to their length in printable characters (including whitespace).
				var writerIndex = 0; // Fill pointer
				var totalCharacterLength = 0;

				// Compuite total length first.
				for (int i = 0; i < sourceModel.TextRuns.Length; i++)
				{
					totalCharacterLength += sourceModel.TextRuns[i].content.Length;
				}

				// Fill arrays.
				var charArray = new CharacterKey[totalCharacterLength];
				var fxArray = new string[totalCharacterLength];
				for (int i = 0; i < sourceModel.TextRuns.Length; i++)
				{
					var textRun = sourceModel.TextRuns[i];

					for (int j = 0; j < textRun.content.Length; j++)
					{
						var inChar = textRun.content[j];
						var key = new CharacterKey(inChar, textRun.fontStyle, state.specs.style.fontSize);

						fxArray[writerIndex] = textRun.command;
						charArray[writerIndex] = key;

						++writerIndex;
					}
				}

				var markerByCharacterIndex = new Dictionary<int, string>();

				// Index the markers by the character position they precede in the flattened array.
				foreach (var marker in sourceModel.Markers)
				{
					// A later marker at the same character index replaces an earlier one.
					markerByCharacterIndex[marker.character] = marker.name;
				}

				var imageByCharacterIndexes = new Dictionary<int, SourceModel.Image>();

				foreach (var image in sourceModel.Images)
				{
					// Ignore images that are attached to locations.
					if (image.character.HasValue && !image.page.HasValue)
					{
						imageByCharacterIndexes[image.character.Value] = image;
					}
				}

				// Form a kind of matrix using the running offsets.
				var lineStartPosition = new Vector2(boundsMinX, boundsMaxY + standardLineAdvance);

				// The *actual* line start position is offset to the right if there's a first-line indentation.
				// It then takes further offsets if any objects appear in the look-up table.
				var linePosition = lineStartPosition;
				linePosition.x += paragraphIndentAdvance;

				// The line buffer that collects non-breaking sequences and inserts TextRuns.
				var nonBreakingPart = new NonBreakingSequenceBuffer();
				var targetTextRunPart = new TargetRunBuffer();

				var plainTextRunLine = new List<IntermediateModel.TextRun>();
				var imageCollection = new List<Image>();
				var lineStart = true;

				// To facilitate performing bounds-checking, hold a list of text runs. They can be examined to determine whether or not changes occurred.
				var justifiableTextRunLine = new List<IntermediateModel.TextRun>();
				var totalAdvance = 0f;
				var pageBreakIndex = 0;

				targetTextRunPart.Reset(linePosition);

				// Checking for cancellation before each character lets a caller stop the layout.
				// Pages already added stay visible in target.
				for (int charIndex = 0; charIndex < totalCharacterLength && !state.IsCancelled; charIndex++)
				{
					//
					// Check for image at this character index.
					//
					if (imageByCharacterIndexes.ContainsKey(charIndex))
					{
						var image = imageByCharacterIndexes[charIndex];
						// From here on the image counts as pinned to this page, so the new-page
						// pass below picks it up.
						image.page = target.Pages.Count;

						// If this image wasn't pinned to a vertical position, place it relative to the ink pen cursor.
						if (!image.top.HasValue)
						{
							var maxTransverseDimension = Mathf.Min(pageWidth, pageHeight);

							// Scale the source image height to page units.
							var widthForHeightPreservingScaling = maxTransverseDimension / pageHeight;
							// Example: a 400x300 page gives 300 / 300 = 1, so the height fraction
							// is used unchanged; on a 200x300 page it is scaled by 200 / 300.
							var imageScaledHeight = image.height.Value * widthForHeightPreservingScaling;

							// The top is expressed as a fraction of the page height, measured from the bottom of the page.
							// It is at least the scaled image height, so the image stays on the page.
							var imageTopEasing = imageScaledHeight;
							var imageBottomEasing = 1f;
							// The pen height as a fraction of the page height: 0 at the bottom
							// bound, 1 at the top.
							var imageVerticalOffset = (linePosition.y - boundsMinY) / pageHeight;

							// Set the image top to the vertical offset from the ink pen cursor.
							image.top = Mathf.Clamp(imageVerticalOffset, imageTopEasing, imageBottomEasing);
						}

						if (!image.left.HasValue)
						{
							// Compute the horizontal offset as an easing on [0, 1], with 0 being at the left margin and 1 being at the right.
							var useRightMargin = (linePosition.x - boundsMinX) > (pageWidth / 2);
							// Images whose pen is past the middle of the line sit against the
							// right margin: width 0.3 gives left 0.7.
							image.left = useRightMargin ? 1 - image.width : 0;
						}

						// Restart layout of this page, now that the image has been placed on it.
						imageByCharacterIndexes.Remove(charIndex);
						// Rewind to the first character of the current page; the loop's increment
						// brings charIndex back to pageBreakIndex. The whole page is laid out
						// again, now around the new image.
						charIndex = pageBreakIndex - 1;

						// Reset buffers.
						linePosition = lineStartPosition;

						if (ShouldPerformIndentation(charArray, charIndex)) // Just perform after wrap as well as start-line.
						{
							linePosition.x += paragraphIndentAdvance;
						}

						nonBreakingPart.Reset();
						targetTextRunPart.Reset(linePosition);
						justifiableTextRunLine.Clear();
						totalAdvance = 0;
						imageCollection.Clear();
						plainTextRunLine.Clear();
						lineStart = true;

						continue;
					}

					//
					// Check for markers at this character index.
					//
					if (markerByCharacterIndex.ContainsKey(charIndex))
					{
						var name = markerByCharacterIndex[charIndex];
						target.PageNumberByMarkerName[name] = target.Pages.Count;
						markerByCharacterIndex.Remove(charIndex);
					}

					//
					// Prepare images on this page, if this is a new page.
					//
					// This computes the rectangle for each image placed on the current page.
					//
					if (lineStart)
					{
						imageCollection.Clear();

						var imageScale = Mathf.Min(pageWidth, pageHeight);

						foreach (var image in sourceModel.Images)
						{
							// Only images pinned to the page currently being built are collected;
							// the page number is the count of pages already flushed.
							if (image.page.HasValue && image.page == target.Pages.Count)
							{
								var left = image.left.GetValueOrDefault(0);
								var top = image.top.GetValueOrDefault(1);

								var bounds = new Rect()
								{
									width = image.width.GetValueOrDefault(1) * imageScale,
									height = image.height.GetValueOrDefault(1) * imageScale,
									x = left * pageWidth + boundsMinX,
									y = top * pageHeight + boundsMinY - image.height.GetValueOrDefault(1) * imageScale,
								};

								//
								// The occlusion bounds are the image bounds grown by the image's margins.
								//
								var occlusionBounds = bounds;
								{
									var paddingTop = image.marginTop * fontSize;
									var paddingBottom = image.marginBottom * fontSize;
									var paddingLeft = image.marginLeft * fontSize;
									var paddingRight = image.marginRight * fontSize;

									// Moving y down by the bottom margin and growing the height by
									// both margins expands the rect on all four sides. Margins are
									// in em, times fontSize.
									occlusionBounds.y -= paddingBottom;

									occlusionBounds.height += paddingTop;
									occlusionBounds.height += paddingBottom;

									occlusionBounds.x -= paddingLeft;

									occlusionBounds.width += paddingLeft;
									occlusionBounds.width += paddingRight;
								}

								var pageImage = new Image
								{
									bounds = bounds,
									occlusionBounds = occlusionBounds,
									material = image.material,
								};

								imageCollection.Add(pageImage);
							}
						}
					}

					// Read key for this character.
					var key = charArray[charIndex];
					var fxArrayValue = fxArray[charIndex];

					var inCharacter = key.character;
					var characterAdvance = 0f;
					var haveLookup = false;

					CharacterInfo characterLookup;

					if (state.characterInfoByKey.TryGetValue(key, out characterLookup))
					{
						// The font advance is in font units and becomes local units through the
						// shared scale factor.
						characterAdvance = characterLookup.advance * state.fontScaleToLocalScale;
						haveLookup = true;
					}
					else if (inCharacter == '\t') // Tabs may not appear in the font information at all, so perform a special handler for them.
					{
						characterAdvance = standardTabAdvance;
						haveLookup = true;
					}

					//
					// If the next character will exceed the page line with, wrap the line before advancing the cursor.
					//
					var lineBreak = nonBreakingPart.advance + characterAdvance > (boundsMaxX - boundsMinX);
					var styleBreak = targetTextRunPart.style != key.style || targetTextRunPart.command != fxArrayValue;
					var wordBreak = Char.IsWhiteSpace(inCharacter) || styleBreak || lineBreak;

					//
					// If this character breaks a word, move the non-breaking sequence into the text run.
					//
					if (wordBreak)
					{
						targetTextRunPart.Append(nonBreakingPart);
						nonBreakingPart.Reset();
					}

					//
					// If the character here is printable or produces a distinct graphic, then append it to the present non-breaking sequence.
					//
					if (haveLookup)
					{
						linePosition.x += characterAdvance;
						// A tab the font has no glyph for has no rect: it takes its advance and
						// draws nothing.
						nonBreakingPart.Append(inCharacter, characterAdvance, localCharacterRects.GetValueOrDefault(key));
					}

					//
					// Check image depth occlusions at this position if imaging is present, also.
					//
					var lineFeed = inCharacter == '\n';
					Image currentImage = null;

					if (imageCollection.Count > 0 && nonBreakingPart.chars.Count > 0)
					{
						// Compute world cartesian coordinates for the nonbreakingpart cursor.
						var characterBounds = new Rect(linePosition + nonBreakingPart.rect.position, nonBreakingPart.rect.size);

						foreach (var occlusion in imageCollection)
						{
							// The word's rect is offset from the pen position, so the test is made
							// in page coordinates.
							if (characterBounds.Overlaps(occlusion.occlusionBounds))
							{
								// Keep track of the image that initiated the push.
								if (currentImage == null)
								{
									currentImage = occlusion;
								}

								// Push the cursor out of an image's occlusion bounds.
								if (occlusion.occlusionBounds.xMax > linePosition.x)
								{
									// Change page cursor to the right of the occlusion, and check that one for the next pass.
									linePosition.x = occlusion.occlusionBounds.xMax;

									if (ShouldPerformIndentation(charArray, charIndex))
									{
										linePosition.x += paragraphIndentAdvance;
									}
								}
							}
						}
					}

					var occluded = currentImage != null;
					var lineOverflow = linePosition.x > boundsMaxX;
					var doWrap = occluded || lineOverflow;

					//
					// Undo the cursor change above if we'll be starting a new TextRun.
					//
					if (styleBreak)
					{
						// The pen has already moved past the word; pulling it back by the word's
						// advance lets the word be laid out again at the start of the new run.
						linePosition.x -= nonBreakingPart.advance;
					}

					//
					// Set cursor to left margin if this character forces a line feed or the line overflowed.
					//
					var newLine = lineFeed || lineOverflow;

					if (newLine)
					{
						linePosition.x = lineStartPosition.x;
						linePosition.y += standardLineAdvance;

						if (ShouldPerformIndentation(charArray, charIndex))
						{
							linePosition.x += paragraphIndentAdvance;
						}
					}

					//
					// If the y cursor overflows the page it must be reset to the top.
					//
					var pageBreak = linePosition.y + standardLineAdvance < boundsMinY;

					if (pageBreak)
					{
						// Reset the current page breaking cursor to the top-left inset corner.
						linePosition.y = lineStartPosition.y;
					}

					//
					// If any change interrupts a line, then flush the TextRun and Image lists into a TextRun subcollection for this page.
					//
					// "Line" is a local concept here; this could also be a "partial line".
					//
					var lineAffected = styleBreak || lineFeed || pageBreak || doWrap;

					if (lineAffected)
					{
						//
						// Flush accumulated text runs into a single text run, and reset the buffers, before finishing the page arjustments.
						//
						if (!targetTextRunPart.IsEmpty)
						{
							var textRun = targetTextRunPart.ToTextRun();
							plainTextRunLine.Add(textRun);
							justifiableTextRunLine.Add(textRun);

							totalAdvance += targetTextRunPart.advance;
						}

						targetTextRunPart.Reset(key.style, linePosition, fxArrayValue);

						// Step back over the pending non-breaking sequence so it is laid out again at the new position.
						charIndex -= nonBreakingPart.chars.Count;
						nonBreakingPart.Reset();
					}

					//
					// When the line ends, collapse leading spaces and, if justifying, distribute the spare space between words.
					//
					if ((doWrap || newLine) && justifiableTextRunLine.Count > 0)
					{
						// Collapse leading spaces and measure difference.
						var firstTextRun = justifiableTextRunLine[0];
						// Leading spaces are removed from the first run of every finished line,
						// and their advance is subtracted from the measured width.
						totalAdvance -= RemoveSpaces(firstTextRun, state.characterInfoByKey, state, true);

						// Set the max X position of all text in the line.
						var doJustification = doWrap && state.specs.style.justifyText;

						if (doJustification)
						{
							// Collapse trailing spaces and measure difference.
							var lastTextRun = justifiableTextRunLine[justifiableTextRunLine.Count - 1];
							totalAdvance -= RemoveSpaces(lastTextRun, state.characterInfoByKey, state, false);

							// Ultimately to find the number of spare spaces to inject, and the amount of spaces to inject between words.
							var firstX = firstTextRun.cursorPosition.x;
							var lastMaxX = currentImage == null ? boundsMaxX : currentImage.occlusionBounds.xMin;
							var pageLineSpace = lastMaxX - firstX;

							// The total blank space is the page width minus all of the character advances on the line.
							var spaceCounts = new int[justifiableTextRunLine.Count];
							var spaceCount = 0;

							for (int i = 0; i < justifiableTextRunLine.Count; i++)
							{
								var textRun = justifiableTextRunLine[i];
								var runSpaceCount = 0;

								foreach (var value in textRun.content)
								{
									if (value == ' ')
									{
										runSpaceCount++;
									}
								}

								spaceCounts[i] = runSpaceCount;
								spaceCount += runSpaceCount;
							}

							// Example: a 300-wide line with 270 of advance and 6 spaces gives 30
							// of blank space, so 5 is added after each space.
							var blankPageLineSpace = pageLineSpace - totalAdvance;

							// Total additional space to add after each space.
							// If the line has no spaces, no space is added.
							var wordSpacingAdvance = spaceCount > 0 ? blankPageLineSpace / spaceCount : 0f;

							// Apply the injections across the existing text runs.
							var deltaAccumulator = 0.0f;

							for (int i = 0; i < justifiableTextRunLine.Count; i++)
							{
								var textRun = justifiableTextRunLine[i];
								// Each run, and its visible rect, shifts right by the padding already
								// added to the runs before it, so the runs do not overlap after widening.
								textRun.cursorPosition.x += deltaAccumulator;
								textRun.visibleRect.x += deltaAccumulator;
								textRun.fluffAfterSpace = wordSpacingAdvance;

								var writerDelta = wordSpacingAdvance * spaceCounts[i];

								textRun.visibleRect.width += writerDelta;

								deltaAccumulator += writerDelta;
							}
						}

						// Finish creating and flush line text run collection.
						// Discharge any preexisting text runs in the next newline occurrence.
						justifiableTextRunLine.Clear();
						totalAdvance = 0;
					}

					//
					// Flush the current page if this a page break, but not flush any text intentionally.
					//
					if (pageBreak)
					{
						var imageArray = new IntermediateModel.Image[imageCollection.Count];

						for (int i = 0; i < imageArray.Length; i++)
						{
							imageArray[i] = imageCollection[i].ToImage();
						}

						var page = new IntermediateModel.Page
						{
							textRuns = plainTextRunLine.ToArray(),
							images = imageArray,
						};

						// The page list is locked because clients read it while layout is still
						// adding pages.
						lock (target.Pages)
						{
							target.Pages.Add(page);
						}

						plainTextRunLine.Clear();
						imageCollection.Clear();

						// Remember where the next page starts, just after the character that broke this one,
						// so layout can restart there when an image is placed.
						pageBreakIndex = charIndex + 1;
					}

					// Images for a page are collected only at the first character after a page
					// break, and once at the start.
					lineStart = pageBreak;
				}

				//
				// Flush the nonbreaking part if the run ended on non-whitespace.
				//
				if (nonBreakingPart.chars.Count > 0)
				{
					targetTextRunPart.Append(nonBreakingPart);
				}

				//
				// Finally, flush remaining actual TextRun part.
				//
				if (!targetTextRunPart.IsEmpty)
				{
					plainTextRunLine.Add(targetTextRunPart.ToTextRun());
				}

				//
				// If at the end the page still has images and textRuns, then they still need to be completed into an output page.
				//
				if (plainTextRunLine.Count > 0 || imageCollection.Count > 0)
				{
					var imageArray = new IntermediateModel.Image[imageCollection.Count];

					for (int i = 0; i < imageArray.Length; i++)
					{
						imageArray[i] = imageCollection[i].ToImage();
					}

					var page = new IntermediateModel.Page
					{
						textRuns = plainTextRunLine.ToArray(),
						images = imageArray,
					};

					lock (target.Pages)
					{
						target.Pages.Add(page);
					}
				}

				//
				// If no pages exist by this point, then just throw in an empty one, so that clients have somewhere to start.
				//
				lock (target.Pages)
				{
					// An empty input still produces one page, so readers always have a page 0.
					if (target.Pages.Count == 0)
					{
						var page = new IntermediateModel.Page
						{
							textRuns = new IntermediateModel.TextRun[] { },
							images = new IntermediateModel.Image[] { }
						};

						target.Pages.Add(page);
					}
					state.IsFinished = true;
				}

				timer.Stop();
			}
			catch (Exception e)
			{
				// Any exception ends the layout; it is logged on the Unity console, not thrown to
				// the caller.
				UnityEngine.Debug.LogException(e);
			}
		}

		static bool ShouldPerformIndentation(CharacterKey[] text, int index)
		{
			// Indentation applies at the very first character and after an explicit newline; lines
			// that wrap do not get it.
			return index < 1 || text[index].character == '\n';
		}

		static float RemoveSpaces(IntermediateModel.TextRun textRun, Dictionary<CharacterKey, CharacterInfo> characterInfoByKey, State state, bool leading)
		{
			var removeCount = leading ? RemoveLeadingSpaces(ref textRun.content) : RemoveTrailingSpaces(ref textRun.content);

			if (removeCount > 0)
			{
				var key = new CharacterKey(' ', textRun.style, state.specs.style.fontSize);
				// This assumes a space in the run's style is present in the table, which holds
				// when a space in that style appeared in the source text.
				var advance = characterInfoByKey[key].advance * state.fontScaleToLocalScale;

				return advance * removeCount;
			}

			return 0;
		}

		static int RemoveLeadingSpaces(ref char[] array)
		{
			var removeCount = 0;

			// The length check comes first, so an all-space array stops at its length and becomes
			// empty.
			for (; array.Length > removeCount && array[removeCount] == ' '; removeCount++)
			{
			}

			var trimmed = new char[array.Length - removeCount];
			Array.Copy(array, removeCount, trimmed, 0, trimmed.Length);
			array = trimmed;

			return removeCount;
		}

		static int RemoveTrailingSpaces(ref char[] array)
		{
			var limitIndex = array.Length;

			for (; limitIndex > 0 && array[limitIndex - 1] == ' '; limitIndex--)
			{
			}

			var difference = array.Length - limitIndex;
			var trimmed = new char[limitIndex];
			Array.Copy(array, trimmed, trimmed.Length);
			array = trimmed;

			return difference;
		}

		static Dictionary<CharacterKey, CharacterInfo> RequestRelevantCharacters(SourceModel.TextRun[] textRuns, Style style)
		{
			//
			// Compile a registry of characters indexed by font style.
			//
			var encounteredCharacterByStyle = new Dictionary<FontStyle, List<char>>();

			for (int i = 0; i < textRuns.Length; i++)
			{
				var textRun = textRuns[i];

				if (!encounteredCharacterByStyle.ContainsKey(textRun.fontStyle))
				{
					encounteredCharacterByStyle[textRun.fontStyle] = new List<char>();
				}

				var list = encounteredCharacterByStyle[textRun.fontStyle];

				foreach (var character in textRun.content)
				{
					if (list.Contains(character) == false)
					{
						list.Add(character);
					}
				}
			}

			// Request character information for all fonts intended to be displayed.
			var allCharacterInfoKeys = new List<CharacterKey>();
			{
				foreach (var kvp in encounteredCharacterByStyle)
				{
					var charArray = kvp.Value.ToArray();
					var str = new String(charArray);

					// Characters are requested per style so the font rasterises each face before
					// GetCharacterInfo is called.
					style.font.RequestCharactersInTexture(str, style.fontSize, kvp.Key);

					foreach (var character in str)
					{
						var key = new CharacterKey(character, kvp.Key, style.fontSize);
						allCharacterInfoKeys.Add(key);
					}
				}
			}

			// Retain the character metrics that were reported from this function call.
			// These metrics are in-scale to the font's positioning system, but must be multipled by a local scale factor to normalize them to local coordinates.
			var allCharacterInfoByKey = new Dictionary<CharacterKey, CharacterInfo>();

			foreach (var key in allCharacterInfoKeys)
			{
				CharacterInfo info;

				// Characters the font cannot report are left out, and layout gives them no
				// advance.
				if (style.font.GetCharacterInfo(key.character, out info, key.size, key.style))
				{
					allCharacterInfoByKey[key] = info;
				}
			}

			return allCharacterInfoByKey;
		}

		/// <summary>
		/// Coordinate of positions in the page, based on the specifications given from <see cref="ReaderText"/>.
		/// </summary>
		public class Specifications
		{
			/// <summary>
			/// Basic font information and method.
			/// </summary>
			public Style style;

			/// <summary>
			/// Optional absolute line height specification. If this is not defined, it is derived from the font's own line height metrics.
			/// </summary>
			public float? lineHeight;

			/// <summary>
			/// The bounds of the text window in local units.
			/// </summary>
			public Bounds bounds;
		}

		private class NonBreakingSequenceBuffer
		{
			public readonly List<char> chars = new List<char>(32);
			public float advance { get; private set; }
			public Rect rect { get; private set; }

			public void Append(char character, float advance, Rect characterRect)
			{
				chars.Add(character);

				rect = new Rect
				{
					xMin = Mathf.Min(rect.xMin, characterRect.xMin + this.advance),
					yMin = Mathf.Min(rect.yMin, characterRect.yMin),
					xMax = Mathf.Max(rect.xMax, characterRect.xMax + this.advance),
					yMax = Mathf.Max(rect.yMax, characterRect.yMax),
				};

				this.advance += advance;
			}

			public void Reset()
			{
				chars.Clear();
				rect = new Rect();
				advance = 0;
			}
		}

		private class TargetRunBuffer
		{
			public Vector2 position { get; private set; }
			public FontStyle style { get; private set; }
			public float advance { get; private set; }
			public Rect relativeRect { get; private set; }
			public string command { get; private set; }

			private readonly List<char> chars = new List<char>(256);

			public void Append(NonBreakingSequenceBuffer sequence)
			{
				chars.AddRange(sequence.chars);

				this.relativeRect = new Rect
				{
					xMin = Mathf.Min(relativeRect.xMin, sequence.rect.xMin + this.advance),
					yMin = Mathf.Min(relativeRect.yMin, sequence.rect.yMin),
					xMax = Mathf.Max(relativeRect.xMax, sequence.rect.xMax + this.advance),
					yMax = Mathf.Max(relativeRect.yMax, sequence.rect.yMax),
				};

				this.advance += sequence.advance;
			}

			public void Reset(Vector2 newPosition)
			{
				chars.Clear();
				style = FontStyle.Normal;
				position = newPosition;
				advance = 0;
				command = null;
				relativeRect = new Rect();
			}

			public void Reset(FontStyle newStyle, Vector2 newPosition, string newCommand)
			{
				chars.Clear();
				advance = 0;
				style = newStyle;
				position = newPosition;
				command = newCommand;
				relativeRect = new Rect();
			}

			public Rect ComputeVisibleRect()
			{
				return new Rect
				{
					x = position.x + relativeRect.x,
					y = position.y + relativeRect.y,
					height = relativeRect.height,
					width = relativeRect.width
				};
			}

			public IntermediateModel.TextRun ToTextRun()
			{
				var textRun = new IntermediateModel.TextRun
				{
					cursorPosition = position,
					visibleRect = ComputeVisibleRect(),
					content = chars.ToArray(),
					style = style,
					command = command,
				};

				return textRun;
			}

			public bool IsEmpty
			{
				get
				{
					return chars.Count == 0;
				}
			}
		}

		private class Image
		{
			public Rect bounds;
			public Rect occlusionBounds;
			public Material material;

			public IntermediateModel.Image ToImage()
			{
				var intermediateImage = new IntermediateModel.Image
				{
					bounds = bounds,
					material = material
				};
				return intermediateImage;
			}
		}

		public class State
		{
			public IntermediateModel target;

			public Specifications specs;

			public SourceModel source;

			public Dictionary<CharacterKey, CharacterInfo> characterInfoByKey;

			public float fontScaleToLocalScale;

			public bool IsCancelled { get; private set; }

			/// <summary>
			/// Set, under the lock of target.Pages, once the whole text has been laid out.
			/// </summary>
			public bool IsFinished;

			public void Cancel()
			{
				this.IsCancelled = true;
			}
		}
	}
}
