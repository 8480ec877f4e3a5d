/// <summary>
/// Values are compared as ints: each chapter's four levels follow in order, so eChapter2Level1 is 5.
/// </summary>
public enum ELevels
{
	eNoLevel = 0,
	eChapter1Level1,
	eChapter1Level2,
	eChapter1Level3,
	eChapter1Level4,
	eChapter2Level1,
	eChapter2Level2,
	eChapter2Level3,
	eChapter2Level4,
	eChapter3Level1,
	eChapter3Level2,
	eChapter3Level3,
	eChapter3Level4,
	eChapter4Level1,
	eChapter4Level2,
	eChapter4Level3,
	eChapter4Level4,
	eChapter5Level1,
	eChapter5Level2,
	eChapter5Level3,
	eChapter5Level4,
	eMarathonChapter1,
	eMarathonChapter2,
	eMarathonChapter3,
	eMarathonChapter4,
	eMarathonChapter5,
}
