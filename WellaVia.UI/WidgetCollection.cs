using System;
using System.Collections;

namespace WellaVia.UI
{
	/// <summary>
	/// Represents a collection of Widget objects.
	/// </summary>
	[Serializable()]
	public class WidgetCollection : CollectionBase
	{
		#region Private Fields

		/// <summary>
		/// Every widget added through Add or Insert gets this container. Remove sets it to null,
		/// and Clear both detaches and disposes.
		/// </summary>
		private IWidgetContainer widgetContainer;

		#endregion
		#region Public Constructors

		/// <summary>
		/// Initializes a new instance of a WidgetCollection object.
		/// </summary>
		/// <param name="widgetContainer">The IWidgetContainer instance that the collection resides within.</param>
		public WidgetCollection(IWidgetContainer widgetContainer)
		{
			this.widgetContainer = widgetContainer;
		}
		/// <summary>
		/// Initializes a new instance of a WidgetCollection object.
		/// </summary>
		/// <param name="widgetCollection">The WidgetCollection object to copy from.</param>
		public WidgetCollection(WidgetCollection widgetCollection)
		{
			// The copy shares the source's container and the same Widget instances, so both
			// collections hold them afterwards.
			this.widgetContainer = widgetCollection.widgetContainer;
			AddRange(widgetCollection);
		}
		/// <summary>
		/// Initializes a new instance of a WidgetCollection object.
		/// </summary>
		/// <param name="widgets">An array of Widget objects to initialize the WidgetCollection with.</param>
		public WidgetCollection(Widget[] widgets)
		{
			AddRange(widgets);
		}

		#endregion
		#region Public Indexers

		/// <summary>
		/// Gets or sets the Widget at the specified index.
		/// </summary>
		public Widget this[int index]
		{
			get
			{
				return (Widget)this.List[index];
			}
			set
			{
				this.List[index] = value;
			}
		}

		#endregion
		#region Public Methods

		/// <summary>
		/// Adds a Widget to the collection.
		/// </summary>
		/// <param name="widget">The Widget to add.</param>
		/// <returns>The index of the added Widget.</returns>
		public int Add(Widget widget)
		{
			int ret;

			// List.Add runs first, so CollectionBase rejects a null widget with
			// ArgumentNullException before its container is touched.
			ret = this.List.Add(widget);
			widget.WidgetContainer = this.widgetContainer;

			return ret;
		}
		/// <summary>
		/// Adds an array of Widget objects.
		/// </summary>
		/// <param name="widgets">The array of Widget objects to add.</param>
		public void AddRange(Widget[] widgets)
		{
			// A null array throws NullReferenceException. A null element throws part way, and the
			// widgets added before it stay in the collection.
			for (int i = 0; i < widgets.Length; i++)
			{
				Add(widgets[i]);
			}
		}
		/// <summary>
		/// Adds the contents of a WidgetCollection object.
		/// </summary>
		/// <param name="widgetCollection">The WidgetCollection object to copy from.</param>
		public void AddRange(WidgetCollection widgetCollection)
		{
			// The source must not be this collection. The first Add changes the list being
			// enumerated, and the enumerator then throws InvalidOperationException.
			foreach (Widget widget in widgetCollection)
			{
				Add(widget);
			}
		}
		/// <summary>
		/// Removes all Widget objects from the collection.
		/// </summary>
		public void Clear()
		{
			Widget[] temp;

			// clear the collection
			temp = new Widget[this.Count];
			// The loop runs over a copy, so Dispose cannot change the list being iterated. Unlike
			// Remove, Clear disposes every widget as well as detaching it.
			this.CopyTo(temp, 0);
			foreach (Widget widget in temp)
			{
				widget.WidgetContainer = null;
				widget.Dispose();
			}
			this.List.Clear();
		}
		/// <summary>
		/// Determines whether the specified Widget is contained in the collection.
		/// </summary>
		/// <param name="widget">The Widget to search for.</param>
		/// <returns>true if the Widget is contained in the collection; otherwise, false.</returns>
		public bool Contains(Widget widget)
		{
			return List.Contains(widget);
		}
		/// <summary>
		/// Copies the collection into an array, starting at the specified index.
		/// </summary>
		/// <param name="widgets">An array of Widget objects.</param>
		/// <param name="index">The starting index within the array to start the copy.</param>
		public void CopyTo(Widget[] widgets, int index)
		{
			List.CopyTo(widgets, index);
		}
		/// <summary>
		/// Returns the index of the specified Widget.
		/// </summary>
		/// <param name="value">The Widget to locate.</param>
		/// <returns>The index of the Widget.</returns>
		public int IndexOf(Widget value)
		{
			return List.IndexOf(value);
		}
		/// <summary>
		/// Inserts a Widget into the collection at the specified index, moving all other Widgets down 
		/// one index.
		/// </summary>
		/// <param name="index">The index to insert the Widget at.</param>
		/// <param name="widget">The Widget to insert.</param>
		public void Insert(int index, Widget widget)
		{
			// An index below zero or above Count throws before the container is set.
			List.Insert(index, widget);
			widget.WidgetContainer = this.widgetContainer;
		}
		/// <summary>
		/// Returns a WidgetEnumerator object, which follows the IEnumerator interface.
		/// </summary>
		/// <returns>A WidgetEnumerator object.</returns>
		public WidgetEnumerator GetEnumerator()
		{
			return new WidgetEnumerator(this);
		}
		/// <summary>
		/// Removes the specified Widget from the collection.
		/// </summary>
		/// <param name="widget">The Widget to remove.</param>
		public void Remove(Widget widget)
		{
			// List.Remove throws ArgumentException for a widget not in the collection, so only
			// members are given a null container.
			List.Remove(widget);
			widget.WidgetContainer = null;
		}
		/// <summary>
		/// Removes a specified Widget from the collection, then adds it to the end of the 
		/// collection.
		/// </summary>
		/// <param name="widget">The Widget to move.</param>
		public void BringToFront(Widget widget)
		{
			// The widget must already be in the collection, or List.Remove throws and nothing
			// moves. Its WidgetContainer is left as it is.
			List.Remove(widget);
			List.Add(widget);
		}

		#endregion
		#region WidgetEnumerator Class

		/// <summary>
		/// Represents a WidgetEnumerator object
		/// </summary>
		public class WidgetEnumerator : IEnumerator
		{
			private IEnumerator baseEnumerator;
			private IEnumerable temp;

			/// <summary>
			/// Initializes a new instance of a WidgetEnumerator object
			/// </summary>
			/// <param name="mappings">The WidgetCollection object to enumerate.</param>
			public WidgetEnumerator(WidgetCollection mappings)
			{
				this.temp = mappings;
				// Going through IEnumerable reaches the CollectionBase list enumerator. Calling
				// GetEnumerator on the WidgetCollection would build another WidgetEnumerator and
				// recurse without end.
				this.baseEnumerator = temp.GetEnumerator();
			}

			/// <summary>
			/// Gets the Widget object at the current position.
			/// </summary>
			public Widget Current
			{
				get
				{
					// The cast throws InvalidCastException if something other than a Widget was
					// put into List.
					return (Widget)(this.baseEnumerator.Current);
				}
			}
            object IEnumerator.Current
            {
                get
                {
                    return this.baseEnumerator.Current;
                }
            }

			/// <summary>
			/// Advances the enumerator one position.
			/// </summary>
			/// <returns>true if the enumerator advanced within the collection; otherwise, false.</returns>
			public bool MoveNext()
			{
				return this.baseEnumerator.MoveNext();
			}
            bool IEnumerator.MoveNext()
            {
                return this.baseEnumerator.MoveNext();
            }

			/// <summary>
			/// Sets the enumerator to its initial position.
			/// </summary>
			public void Reset()
			{
				this.baseEnumerator.Reset();
			}
            void IEnumerator.Reset()
            {
                this.baseEnumerator.Reset();
            }
		}

		#endregion
	}
}
