/*
 * Base collection for labelled items that caches how many labels are non-empty and the largest
 * label width and height, with the indexes of the labels that set them. Both caches fill lazily
 * and are updated incrementally by UpdateText, which insertion and removal call before the list
 * changes. Anything it cannot update cheaply invalidates the cache for a full remeasure.
 * UpdateText then requests a repaint, adding label-size recalculation when a cached result changed
 * or became unknown.
 */
using System;
using System.Drawing;

using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
	public abstract class LabelAwareCollection : RequiresAmbientCollection, IRequiresAmbient, IPersistable, ILabelCollection, AttributesCollectionBase
	{
		bool mLabelSizeValid;
		bool mCountNotEmptyValid;

		/// <summary>
		/// These are the indexes of the widest and tallest labels, so printing can remeasure just
		/// those two and RemoveAt can notice when a maximum leaves.
		/// </summary>
		int mMaxCharsIndex;
		int mMaxLinesIndex;

		Size mLabelSizes;

		int countNotEmpty;
		/// <summary>
		/// This is the font the size cache was measured with. It is compared by reference in
		/// GetTextExtent and used by UpdateText to measure changed labels.
		/// </summary>
		Font font;

		// constructor-destructor //////////////////////////////////////////
        protected LabelAwareCollection(bool supportPosition, RepaintFlags repaintFlags)
            : this(null, supportPosition, repaintFlags)
        {
        }

        protected LabelAwareCollection(IAmbient ambient, bool supportPosition, RepaintFlags repaintFlags)
            : base(ambient, supportPosition, repaintFlags)
		{
			ClearCount();

            if (ambient != null)
                ambient.ReloadLegendBox();
		}

		void IRequiresAmbient.SetAmbient(IAmbient value)
		{
			base.SetAmbient(value);

            if (value.ScaleInfo.IsStyle(ChartStyles.FastLegends))
                InvalidateLabelSize();

            value.ReloadLegendBox();
        }

        void IPersistable.Serialize(bool saving, IPersistBase caller)
        {
            Serialize(saving);
        }

        protected void Serialize(bool saving)
        {
			// Loaded data may replace any label, so both caches are dropped.
			if (!saving)
				InvalidateLabelSize();
        }

		// properties //////////////////////////////////////////////////////
		int ILabelCollection.CountNotEmpty
		{
			get
			{
				if (!mCountNotEmptyValid)
					CalculateCountNotEmpty();

				return countNotEmpty;
			}
		}

        bool ILabelCollection.IsEmpty
        {
            get
            {
                return (Count == 0);
            }
        }

		// methods /////////////////////////////////////////////////////////
		void ILabelCollection.Clear()
		{
			ClearCount();
		}

		Size ILabelCollection.GetTextExtent(IGraphicsEx gs, Font newFont, bool centered, out bool maxValid)
		{
			// When printing with the cached font, only the cached widest and tallest labels are
			// remeasured on the print graphics.
			if (mLabelSizeValid && newFont == font && Ambient.ScaleInfo.IsPrinting && gs != null)
			{
				ILabelCollection labels = (ILabelCollection)this;

				int width = (int)gs.MeasureString(labels[mMaxCharsIndex], newFont).Width;
				int height = (int)gs.MeasureString(labels[mMaxLinesIndex], newFont).Height;

				maxValid = true;
				return new Size(width, height);
			}

			maxValid = false;

			// Sizes stay cached only for centered requests; otherwise every call remeasures.
			// maxValid is false only when cached sizes are returned unmeasured.
			if (!mLabelSizeValid)
			{
				CalcMaxSizes(gs, newFont);
				maxValid = true;

				if (centered)
				{
					mLabelSizeValid = true;
					font = newFont;
				}
			}

			return mLabelSizes;
		}

		string ILabelCollection.this[int index]
		{
			get { return (this[index] as ICollectionOwner).Text; }
			set { (this[index] as ICollectionOwner).Text = value; }
		}

		private void InvalidateLabelSize()
		{
			mLabelSizeValid = false;
			mCountNotEmptyValid = false;
		}

		private void CalcMaxSizes(IGraphicsEx gs, Font newFont)
		{
			mLabelSizes = Size.Empty;

			ILabelCollection labels = (ILabelCollection)this;
			int count = Count;

			for (int i = 0; i < count; i++)
			{
				Size textsize = gs.MeasureString(labels[i], newFont).ToSize();

				if (textsize.Width > mLabelSizes.Width)
				{
					mLabelSizes.Width = textsize.Width;
					mMaxCharsIndex = i;
				}

				if (textsize.Height > mLabelSizes.Height)
				{
					mLabelSizes.Height = textsize.Height;
					mMaxLinesIndex = i;
				}
			}
		}

		private void CalculateCountNotEmpty()
		{
			mCountNotEmptyValid = true;

			string s;

			ILabelCollection labels = (ILabelCollection)this;

			countNotEmpty = 0;

			for (int i = 0; i < Count; i++)
			{
				s = labels[i];

				if (!String.IsNullOrEmpty(s))
					countNotEmpty++;
			}
		}

        protected void ClearCount()
		{
			mLabelSizeValid = mCountNotEmptyValid = false;
			mMaxCharsIndex = mMaxLinesIndex = 0;
			countNotEmpty = 0;
			mLabelSizes = Size.Empty;
		}

		protected void UpdateText(int index, string text)
		{
			int count = Count;
			ILabelCollection labels = (ILabelCollection)this;

			// An index past the end, as when appending, counts as replacing an empty label.
			string oldText = (index >= 0 && index < count) ? labels[index] : String.Empty;

			if (oldText == null)
				oldText = String.Empty;

			if (text == null)
				text = String.Empty;

			bool requiresRecalc = false;

			if (mCountNotEmptyValid)
			{
				bool oldEmpty = (oldText.Length == 0);
				bool newEmpty = (text.Length == 0);

				if (oldEmpty && !newEmpty)
				{
					requiresRecalc = true;
					countNotEmpty++;
				}
				else if (!oldEmpty && newEmpty)
				{
					requiresRecalc = true;
					countNotEmpty--;
				}
			}

			if (mLabelSizeValid)
			{
				Size sizeOld = Size.Empty;
				Size sizeNew = Size.Empty;

				using (IGraphicsEx gs = AdornmentRenderer.GetIGraphicsEx(Ambient))
				{
					try
					{
						sizeOld = gs.MeasureString(oldText, font).ToSize();
						sizeNew = gs.MeasureString(text, font).ToSize();
					}
					catch
					{
						mLabelSizeValid = false;
					}
				}

				// If the label holding the maximum width shrinks or stays, the new maximum is
				// unknown. Example: with the widest at 80, this label going from 80 to 50 drops
				// the cache, while going to 100 sets the width to 100 below.
				if (!mLabelSizeValid || (sizeNew.Width <= sizeOld.Width && sizeOld.Width == mLabelSizes.Width))
				{
					mLabelSizeValid = false;
					requiresRecalc = true;
				}
				else
				{
					if (sizeNew.Width > mLabelSizes.Width)
					{
						mLabelSizes.Width = sizeNew.Width;
						mMaxCharsIndex = index;
						requiresRecalc = true;
					}

					if (sizeNew.Height > mLabelSizes.Height)
					{
						mLabelSizes.Height = sizeNew.Height;
						mMaxLinesIndex = index;
						requiresRecalc = true;
					}
				}
			}
			else
				requiresRecalc = true;

			if (Ambient == null || Ambient.ScaleInfo.IsStyle(ChartStyles.NoLegInvalidate))
				return;

			RepaintFlags rf = RepaintFlags.Repaint | RepaintFlags.InvalidateCustom;

			if (requiresRecalc)
			{
				rf |= RepaintFlags.AxisXLabelSize | RepaintFlags.AxisYLabelSize | RepaintFlags.ScrollBarLabelSizeRecalc;

				// An empty collection receiving text also requests a layout pass.
				if (count == 0)
					rf |= RepaintFlags.Layout;
			}

			Ambient.Repaint(rf);
		}

		void AttributesCollectionBase.UpdateText(int index, string text)
		{
			UpdateText(index, text);
		}

		protected override void PrepareItemBeforeAdding(object item, int index)
		{
			base.PrepareItemBeforeAdding(item, index);

			ICollectionOwner labelItem = item as ICollectionOwner;
			labelItem.SetCollection(this);
			UpdateText(index, labelItem.Text);
		}

		public override void RemoveAt(int index)
		{
			// Clearing the text first lets UpdateText adjust count and sizes while the item still
			// occupies index.
			UpdateText(index, String.Empty);
			base.RemoveAt(index);

			if (index == mMaxCharsIndex || index == mMaxLinesIndex)
				mLabelSizeValid = false;

			// Cached indexes above the removed item shift down to keep pointing at the same
			// labels.
			if (index < mMaxCharsIndex)
				mMaxCharsIndex--;

			if (index < mMaxLinesIndex)
				mMaxLinesIndex--;
		}

		public override void Clear()
		{
			base.Clear();
			ClearCount();
		}
    }
}
