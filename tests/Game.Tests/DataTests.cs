/*
 * Feeds inline CSV text through SkillCsv and PetCsv Init, then checks the rows each puts in
 * m_dataList, keyed by the id column: number scaling, empty trailing cells and the pet bullet
 * cell's nested format.
 */
using System.Collections.Generic;
using Model;
using Xunit;

/// <summary>The game's own table reader: whole numbers come as int and decimals as float, as BassStruct.parseData needs.</summary>
public class DataTests
{
    [Fact]
    public void CsvTableParsesIntoItsDtos()
    {
        Fresh.Run(() =>
        {
            SkillCsv skills = new SkillCsv();
            skills.Init("id,iconResId,startResId,rangeResId,processResId,hitResId,buffResId,coolDown,lastTime,deltaTime,effectFun,parameter,describe\n"
                + "1,10,11,12,13,14,15,1500,2500,0.5,fun,150#0,desc\n"
                + "2,20,21,22,23,24,25,1000,0,0,,,\n", CsvType.CSV_TYPE_SKILL);
            Assert.Equal(new[] { 1, 2 }, skills.m_dataList.Keys);
            SkillDto skill = skills.m_dataList[1];
            Assert.Equal(15, skill.buffResId);
            // The expected values divide the timing columns by 1000: 1500 becomes 1.5 here, and
            // 0.5 becomes 0.0005 below.
            Assert.Equal(1.5f, skill.coolDown, 5);
            Assert.Equal(0.0005f, skill.deltaTime, 7);
            Assert.Equal("150#0", skill.parameter);
            // Row 2 ends in empty cells, and describe is expected to come back as an empty string,
            // not null.
            Assert.Equal("", skills.m_dataList[2].describe);

            PetCsv pets = new PetCsv();
            pets.Init("id,resId,name,description,money,gold,bullet,itemid\n2010,3,cat,nice,0,100,1#10$11:2#12,5500010\n"
                + "2020,4,dog,good,0,100,,0\n2030,5,owl,wise,0,100,3#13:4,0\n2040,6,fox,sly,0,100,5,0\n", CsvType.CSV_TYPE_PET);
            PetDto pet = pets.m_dataList[2010];
            // "1#10$11:2#12" splits on ':' into entries, each an emitter id before '#' and bullet
            // ids joined by '$': emitter 1 with 10 and 11, then emitter 2 with 12.
            Assert.Equal(2, pet.bulletList.Count);
            Assert.Equal(new List<int> { 10, 11 }, pet.bulletList[0].bulletIds);
            Assert.Equal(2, pet.bulletList[1].emitterId);
            // Entries without '#' are dropped, an empty cell and a cell of digits alone too.
            Assert.Empty(pets.m_dataList[2020].bulletList);
            Assert.Equal(3, pets.m_dataList[2030].bulletList[0].emitterId);
            Assert.Single(pets.m_dataList[2030].bulletList);
            Assert.Empty(pets.m_dataList[2040].bulletList);
        });
    }
}
