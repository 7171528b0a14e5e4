/*
 * Editor control for one end point of a profile; EndPoints says which side it loads, validates and
 * applies.
 */
namespace Cyotek.CopyTools
{
	public interface IEndPointEditorControl
	{
		string HelpTopic { get; }

		void OnApply(Profile profile, EndPointConfiguration configuration, EndPoints endPoint);

		void OnLoad(Profile profile, EndPointConfiguration configuration, EndPoints endPoint);

		bool Validate(Profile profile, EndPointConfiguration configuration, EndPoints endPoint);
	}
}
