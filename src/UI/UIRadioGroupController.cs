/*
 * Coordinates a group of checkboxes so that one is the current choice. Each member's
 * OnStateChanged feeds currentElement, whose setter unlocks and clears the old choice, locks and
 * checks the new one, and then raises OnCurrentElementChanged.
 */
using System;
using System.Collections.Generic;

namespace UI
{
	public class UIRadioGroupController
	{
		public delegate void CurrentElementChangedDelegate(UICheckBox element);
		public event CurrentElementChangedDelegate OnCurrentElementChanged;
		
		private List<UICheckBox> _elements;
		private UICheckBox _currentElement;
		
		public UIRadioGroupController()
		{ _elements = new List<UICheckBox>(); }
		
		public void AddElements(params UICheckBox[] elements)
		{
			int length = elements.Length;
			UICheckBox element;
			
			for (int i = 0; i < length; i++)
			{
				element = elements[i];
				if (_elements.IndexOf(element) >= 0) { continue; }
				
				_elements.Add(element);
				element.OnStateChanged += element_OnStateChanged;
			}
		}
		
		public UICheckBox currentElement
		{
			get { return _currentElement; }
			set
			{
				UICheckBox element = _elements.IndexOf(value) < 0 ? null : value;
				if (_currentElement == element) { return; }
				
				if (_currentElement != null)
				{
					_currentElement.locked = false;
					_currentElement.selected = false;
				}
				
				// Stored before selected is toggled, so the OnStateChanged callbacks these writes
				// raise hit the equality check above and return.
				_currentElement = element;
				if (_currentElement != null)
				{
					// Locking makes the box ignore the mouse, so the chosen box cannot be clicked
					// off.
					_currentElement.locked = true;
					_currentElement.selected = true;
				}
				
				if (OnCurrentElementChanged != null)
				{ OnCurrentElementChanged(_currentElement); }
			}
		}
		
		//a click on element
		private void element_OnStateChanged(UICheckBox sender, bool newState)
		{
			currentElement = sender;
		}
	}
}
