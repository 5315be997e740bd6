/*
 * Keeps one shared overlay, made of a background and a progress object, visible while any caller
 * holds a progress ID. Show records an ID and turns both objects on when the list was empty. Hide
 * removes an ID and turns them off when the list becomes empty, so overlapping operations share
 * one overlay. While a loading image is shown, LoadingView's event clears every ID and makes Show
 * do nothing until the event reports false.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProgressUtils : MonoBehaviour 
{
	public static ProgressUtils instance;

	public GameObject background;
	public GameObject progress;

	private bool showingloadingScene;

	List<string> progressList = new List<string>();
	
	void Awake()
	{
		if( instance==null )
		{
			instance = this;
		
			DontDestroyOnLoad ( this );
			DontDestroyOnLoad ( this.gameObject );
			// The parent is also kept across scene loads, so this object needs a parent; otherwise
			// transform.parent is null here.
			DontDestroyOnLoad ( this.gameObject.transform.parent.gameObject );
		}
	}
 
	private void OnEnable() 
	{
		LoadingView.OnShowingLoadingImage += HandleOnShowingLoadingImage;
	}

	private void OnDisable()
	{
		LoadingView.OnShowingLoadingImage -= HandleOnShowingLoadingImage;
	}

	public void Show ( string progressID )
	{
		LogManager.D ( "ProgressUtils, Show : " + progressID );
		
		// During a loading image the ID is not recorded at all, so a later Hide with it removes
		// nothing.
		if ( showingloadingScene == true )
			return;

		if ( progressList.Count == 0 )
		{
			if ( background != null && !background.activeSelf )			background.SetActive( true );
			if ( progress != null && !progress.activeSelf )				progress.SetActive( true );
		}

		// IDs stay unique, so one Hide undoes repeated Shows: Show("a"), Show("a"), Hide("a")
		// leaves the list empty and turns the overlay off.
		if ( !progressList.Contains(progressID) )
			progressList.Add(progressID);
	}

	public void Hide ( string progressID )
	{
		LogManager.D ( "ProgressUtils, Hide : " + progressID );
		
		if ( progressList.Contains(progressID) )
			progressList.Remove(progressID);
			
		if ( progressList.Count == 0 )
		{
			if ( background != null && background.activeSelf )			background.SetActive( false );
			if ( progress != null && progress.activeSelf )				progress.SetActive( false );
		}
	}

	public void ShowBackground ()
	{
		if ( background != null && !background.activeSelf )			background.SetActive( true );
	}

	public void HideBackground ()
	{
		if ( background != null && background.activeSelf )			background.SetActive( false );
	}
	
	private void HandleOnShowingLoadingImage(bool setActive)
	{
		if ( setActive )
		{
			if ( background != null && background.activeSelf )			background.SetActive( false );
			if ( progress != null && progress.activeSelf )				progress.SetActive( false );
			
			progressList.Clear();
			
			showingloadingScene = true;
		}
		else
		{
			showingloadingScene = false;
		}
	}
}
