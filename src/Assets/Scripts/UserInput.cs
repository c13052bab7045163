/*
 * Turns pointer input into calls on Main each frame. Escape toggles the quit popup. Otherwise a
 * ray is cast from the pointer. With the popup hidden, a press creates an item, holding moves it
 * and lifting releases it. With the popup shown, the name of the hit collider picks a popup
 * button. mIsPressed links the down, hold and up events so that each press acts only once.
 */
using UnityEngine;

public class UserInput : MonoBehaviour 
{
	private bool mIsPressed = false;
	private const int cMAX_SNOWFLAKES = 25;
	
    void Update () 
    {
		// Main is looked up each frame rather than kept in a field.
		Main m_Main = (Main)FindObjectOfType(typeof(Main));
		
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			if (m_Main.IsQuitShown()) m_Main.ResetQuit();
			else m_Main.ShowQuit();
		}
		else 
		{
			RaycastHit hit;
			Ray ray = Camera.allCameras[0].ScreenPointToRay(Input.mousePosition);
	
			// Nothing is drawn or clicked unless the ray hits some collider within 10000 units.
			if (Physics.Raycast(ray, out hit, 10000)) 
			{
				// The item follows the ray's origin, not the hit point.
				Vector3 mWorldPos = ray.origin;
			
				if (!m_Main.IsQuitShown())
				{ 
				// The flag stops a second item from being created before the first is released.
				if (Input.GetMouseButtonDown(0) && mIsPressed == false)
				{
					mIsPressed = true;
					m_Main.CreateNewItem(mWorldPos);
				}
			
					
				if (Input.GetMouseButton(0) && mIsPressed == true)
				{
					m_Main.UpdateNewItem(mWorldPos);
				}
				else if (Input.GetMouseButtonUp(0) && mIsPressed == true)
				{
					m_Main.ReleaseItem();
					mIsPressed = false;
				}
			}
			else 
			{
			
		
			// Popup buttons are told apart only by collider name.
			GameObject currObj = hit.collider.gameObject;
			
			if (currObj != null) {
			
				switch (currObj.name)
				{
					case "QuitBtn1":
						{ 
						// Each button acts once on press, and the matching up event clears the
						// flag.
						if (Input.GetMouseButtonDown(0) && mIsPressed == false)
						{ 
							m_Main.ClickRate();
							mIsPressed = true;
						}
						else if (Input.GetMouseButtonUp(0) && mIsPressed == true)
						{
							m_Main.ReleaseRate(true);
							mIsPressed = false;
						}
					}
					break;
					
					case "QuitBtn2":
					{
						if (Input.GetMouseButtonDown(0) && mIsPressed == false)
						{
							m_Main.ClickMore();
							mIsPressed = true;
						}
						else if (Input.GetMouseButtonUp(0) && mIsPressed == true)
						{
							m_Main.ReleaseMore(true);
							mIsPressed = false;
						}
					}
					break;
					
				
				case "QuitBtn3":
					{
						if (Input.GetMouseButtonDown(0) && mIsPressed == false)
						{
							m_Main.ClickRemove();
							mIsPressed = true;
						}
						else if (Input.GetMouseButtonUp(0) && mIsPressed == true)
						{
							m_Main.ReleaseRemove(true);
							mIsPressed = false;
						}
					}
					break;
					
					case "QuitBtn4":
						{
						if (Input.GetMouseButtonDown(0) && mIsPressed == false)
						{
							m_Main.ClickQuit();
							mIsPressed = true;
						}
						else if (Input.GetMouseButtonUp(0) && mIsPressed == true)
						{
							m_Main.ReleaseQuit(true);
							mIsPressed = false;
						}
					}
					break;
					
					case "QuitBtn5":
						{
						if (Input.GetMouseButtonDown(0) && mIsPressed == false)
						{
							m_Main.ClickButton5();
							mIsPressed = true;
						}
						else if (Input.GetMouseButtonUp(0) && mIsPressed == true)
						{	
							mIsPressed = false;
						}
						}
					break;
				
				default:
					// Lifting over any other collider clears the press and hides the popup.
					if (Input.GetMouseButtonUp(0))
					{	
						mIsPressed = false;
						m_Main.ResetQuit();
					}
					break;
			}
			
			}
			else
			{
				m_Main.ResetQuit();
			}
			}
		}
		else 
		{
			// If the ray misses while a press is active, the item is released so the slot index
			// moves on.
			if (mIsPressed == true)
			{
				m_Main.ReleaseItem();
				mIsPressed = false;
			}
		}
	}
    }
}
