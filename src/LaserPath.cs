/*
 * Draws a line through the world positions of this object's children and keeps its white color
 * pulsing between opaque and half alpha. Start adds the renderer to
 * BoardStateManager.Instance.NeonPath when asked, then draws the path, then begins the pulse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames.BasicApi.SavedGame;
using System.Linq;
using Stores;
using DG.Tweening;
using UnityEngine.Events;
using TMPro;

public class LaserPath : TrickBehaviour2D {

	public LineRenderer LinePathRenderer;
	[HideInInspector]
	public Color GizmosColor = Color.white;
	public string SortingLayerName = (-997179095).ToString();
	public bool RegisterWithBoardManager = true;

	public override void Awake() {
		base.Awake();

		if(LinePathRenderer == null)
			LinePathRenderer = GetComponent<LineRenderer>();
	}

	private void ChangeColor() {
		Color start = Color.white;
		Color target = Color.white;

		// An opaque white start color fades to alpha 0.5; any other start color fades from 0.5
		// back to opaque.
		if(LinePathRenderer.startColor.Equals(start)) {
			target.a = 0.5f;
		}
		else {
			start.a = 0.5f;
		}
		
		// Each 3-second tween calls this method again when it completes, so the pulse keeps
		// switching direction.
		DOTween.To(()=> start, x=> start = x, target, 3).OnUpdate(()=>UpdateColor(start)).OnComplete(()=>ChangeColor());	
	}

	private void UpdateColor(Color newColor) {
		LinePathRenderer.startColor = newColor;
		LinePathRenderer.endColor = newColor;
	}

	private void Start() {
		if(RegisterWithBoardManager && BoardStateManager.Instance != null) 
			BoardStateManager.Instance.NeonPath.Add(LinePathRenderer);
		DrawPath();
		ChangeColor();
	}

	private void DrawPath() {
		List<Vector3> positions = new List<Vector3>();
		int index = 0, numOfVertexes = transform.childCount;
		for(index = 0; index < numOfVertexes; index++) {
			// Child order sets vertex order, and no children gives an empty line.
			positions.Add(transform.GetChild(index).transform.position);
		}

		LinePathRenderer.positionCount = positions.Count;
		LinePathRenderer.SetPositions(positions.ToArray());
		LinePathRenderer.sortingLayerName = SortingLayerName;
	}

}
