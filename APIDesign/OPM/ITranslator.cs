using brimebex.Layers.DAL;

namespace APIDesign.OPM
{
    /// <summary>
    /// 数据转化器
    /// </summary>
    public interface ITranslator<TModel>
    {
        /// <summary>
        /// 将结构化数据集，转换为指定模型
        /// </summary>
        TModel Traslate( IReadableRow datas );
    }
}
