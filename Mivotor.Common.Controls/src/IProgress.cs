/*
 * Reports progress as a tree of nodes. Nodes are added under string ids, and child nodes name
 * their parent's id. The same id later marks a node succeeded, failed, selected or removed.
 * CancelRequest is read to learn whether cancelling was asked for.
 */
using System;

namespace Mivotor.Common.Controls
{
	public interface IProgress
	{
		void AddNode(string nodeType, string id, string text, int progressSteps, bool hideNode);

		void AddNode(string nodeType, string id, string text, string exportFileName, int progressSteps, bool hideNode);

		void AddChildNode(string parentId, string nodeType, string id, string text, int progressSteps, bool hideNode);

		void AddChildNode(string parentId, string nodeType, string id, string text, string exportFileName, int progressSteps, bool hideNode);

		void SucceedNode(string id);

		void FailNode(string id);

		void SelectNode(string id);

		bool CancelRequest { get; }

		void RefreshProgress();

		void RemoveNode(string id);

		void Finished();

		void Cancel();

		void ShowProgressNodes();
	}
}
