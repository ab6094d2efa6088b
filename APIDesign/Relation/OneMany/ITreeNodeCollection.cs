/*
 * List of tree nodes with two explicit steps, Sort and BuildRelations, whose results are reported
 * by Sorted and RelationsBuilt. Callers should rerun these steps after changing the list.
 */
using System.Collections.Generic;

namespace APIDesign.Relation.OneMany
{
    /// <summary>
    /// 一个自动处理父-子-祖先-后代关系的集合(1:N)
    /// 每次集合发生变化，会自动计算集合中树关系。
    /// 
    /// 思考：是否应考虑采用自动订阅/取消订阅父子事件，进而自动维护父-子-祖先-后代关系?
    /// </summary>
    public interface ITreeNodeCollection<TTreeNode> : IList<TTreeNode>
           where TTreeNode : ITreeNode<TTreeNode>
    {
        /// <summary>
        /// 集合是否已经从小到大排序，如果更改了集合则排序失效。
        /// </summary>
        bool Sorted { get; }


        /// <summary>
        /// 集合是否已经生成了父子关系，如果更改了集合则会维样式失效
        /// </summary>
        bool RelationsBuilt { get; }


        void Sort();


        void BuildRelations();
    }
}
