/*
 * Builds a 10 by 10 grid of nodes with a hedge piece between neighbours. Start then carves a path
 * from the first node to the last row by removing hedges. The carving is a random depth-first
 * walk: a stack holds the route, and a visited list stops nodes from being entered twice. The four
 * direction numbers 0 to 3 are shared by the neighbour lookup and the hedge removal.
 */
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;


public class MazeGenerator : MonoBehaviour {
	public Transform mazeLeftCornerTransform;
	private Vector3 mazeLeftCorner;
	public GameObject hedgePiece;
	public float nodeDistance = 5f;

	// Use this for initialization
	void Start () {
		mazeLeftCorner = mazeLeftCornerTransform.position;
		// Row keys run 0 to 9, so nodesDict.Count - 1 below is the key of the last row.
		Dictionary<int, List<MazeNode>> nodesDict = GenerateGrid(10, 10);

		// The walk starts at row 0, column 0, the node placed at the corner transform's x and z.
		MazeNode startingNode = nodesDict[0][0];
		List<MazeNode> lastNodes = nodesDict[nodesDict.Count - 1];

		List<MazeNode> visitedNodes = new List<MazeNode>();
		visitedNodes.Add(startingNode);
		MazeNode currentNode = startingNode;
		Stack<MazeNode> path = new Stack<MazeNode>();
		path.Push(currentNode);

		// Walks until it reaches the last row, stepping back along the path out of a dead end.
		while (!lastNodes.Contains(currentNode)) {
			if (HasUnvisitedNeighbour(visitedNodes, currentNode)) {
				currentNode = TryGetRandomNode(visitedNodes, currentNode);
				path.Push(currentNode);
			} else {
				// Pop drops the dead-end node, and Peek resumes from the node before it without
				// removing it.
				path.Pop();
				currentNode = path.Peek();
			}
		}
	}

	/// <summary>
	/// A neighbour counts only when it is not null, so an edge node checks fewer than four nodes.
	/// </summary>
	private bool HasUnvisitedNeighbour(List<MazeNode> visitedNodes, MazeNode node) {
		for (int dirIndex = 0; dirIndex < 4; dirIndex++) {
			MazeNode neighbour = GetNodeByNumber(dirIndex, node);
			if (neighbour != null && !visitedNodes.Contains(neighbour)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Keeps drawing random directions until one gives an unvisited node that is not null. It only
	/// ends if such a node exists, so the caller first checks HasUnvisitedNeighbour. The chosen
	/// node is marked visited here, and the hedge between the two nodes is destroyed.
	/// </summary>
	private MazeNode TryGetRandomNode(List<MazeNode> visitedNodes, MazeNode currentNode){
		MazeNode neighbour = null;
		int dirIndex = 0;
		do{
			dirIndex = Random.Range(0, 4);
			neighbour = GetNodeByNumber(dirIndex, currentNode);
		} while(visitedNodes.Contains(neighbour) || neighbour == null);

		visitedNodes.Add(neighbour);

		// Direction numbers match GetNodeByNumber: 0 is north, 1 east, 2 south, 3 west. The hedge
		// between the two nodes is the southern one's topHedge or the eastern one's leftHedge.
		switch(dirIndex){
		case 0:
			Destroy(neighbour.topHedge);
			break;
		case 1:
			Destroy (neighbour.leftHedge);
			break;
		case 2:
			Destroy (currentNode.topHedge);
			break;
		case 3:
			Destroy(currentNode.leftHedge);
			break;
		}
		return neighbour;
	}

	/// <summary>
	/// Returns null for an edge with no link and for any dirIndex outside 0 to 3.
	/// </summary>
	private MazeNode GetNodeByNumber(int dirIndex, MazeNode node){
		MazeNode neighbour = null;
		switch(dirIndex){
		case 0:
			neighbour = node.NorthNode;
			break;
		case 1:
			neighbour = node.EastNode;
			break;
		case 2:
			neighbour = node.SouthNode;
			break;
		case 3:
			neighbour = node.WestNode;
			break;

		}
		return neighbour;

	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Rows run toward negative z and columns toward positive x, each step nodeDistance apart.
	/// Example: corner at x 0, z 0 with nodeDistance 5 puts row 2, column 3 at (15, 0, -10). Each
	/// node links to its north and west nodes and sets their south and east links back, so all four
	/// links are set once the grid is built.
	/// </summary>
	private Dictionary<int, List<MazeNode>> GenerateGrid(int numberOfRows, int numberOfCols){
		Dictionary<int, List<MazeNode>> nodesDict = new Dictionary<int, List<MazeNode>>();
		Vector3 rootNodePos = mazeLeftCorner;

		for(int row = 0; row < numberOfRows; row++){
			List<MazeNode> currentRow = new List<MazeNode>();
			MazeNode prevNode = null;
			for(int col = 0; col < numberOfCols; col++){
				MazeNode northNode = null;
				if(row > 0){
					List<MazeNode> northNodeList = nodesDict[row - 1];
					northNode = northNodeList[col];
				}
				MazeNode currentNode = new MazeNode();
				// y is always 0, whatever the corner transform's height.
				Vector3 nodeCenter = new Vector3(mazeLeftCorner.x + col * nodeDistance, 0, mazeLeftCorner.z - (row * nodeDistance));
				currentNode.NodeCenter = nodeCenter;

				currentNode.NorthNode = northNode;
				if(northNode != null){
					northNode.SouthNode = currentNode;
				}

				currentNode.WestNode = prevNode;
				if(prevNode != null){
					prevNode.EastNode = currentNode;
				} 
				prevNode = currentNode;

				// This piece sits half a step toward the next row. With nodeDistance 5, a node at
				// z -5 gets its piece at z -7.5, halfway to row 2 at z -10.
				GameObject hedge = (GameObject)Instantiate(hedgePiece, new Vector3(currentNode.NodeCenter.x, currentNode.NodeCenter.y,currentNode.NodeCenter.z - nodeDistance / 2f), hedgePiece.transform.rotation);

				MazeNode westNode = currentNode.WestNode;
				if(westNode != null){
					// Column 0 has no west node, so its leftHedge stays null. This piece sits halfway
					// between the west node's centre and this node's centre.
					GameObject leftHedge = (GameObject)Instantiate(hedgePiece, new Vector3(westNode.NodeCenter.x + nodeDistance / 2f, westNode.NodeCenter.y,westNode.NodeCenter.z), Quaternion.AngleAxis(0, Vector3.up));
					currentNode.leftHedge = leftHedge;
				}


				currentNode.topHedge = hedge;


				currentRow.Add(currentNode);
			}
			nodesDict.Add(row, currentRow);

		}
		return nodesDict;
	}

}

/// <summary>
/// A grid cell holding its centre, its links to the four neighbours, and the hedge objects it owns.
/// </summary>
class MazeNode {
	private Vector3 nodeCenter;
	private MazeNode northNode;
	private MazeNode southNode;
	private MazeNode eastNode;
	private MazeNode westNode;
	public GameObject topHedge;
	public GameObject leftHedge;

	public Vector3 NodeCenter {
		get {
			return this.nodeCenter;
		}
		set {
			nodeCenter = value;
		}
	}

	public MazeNode NorthNode {
		get {
			return this.northNode;
		}
		set {
			northNode = value;
		}
	}

	public MazeNode SouthNode {
		get {
			return this.southNode;
		}
		set {
			southNode = value;
		}
	}

	public MazeNode EastNode {
		get {
			return this.eastNode;
		}
		set {
			eastNode = value;
		}
	}

	public MazeNode WestNode {
		get {
			return this.westNode;
		}
		set {
			westNode = value;
		}
	}
}
